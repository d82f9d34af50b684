using System;

namespace ElteRo.CliSrvComm.ProtobufMock
{
    /// <summary>
    /// Indicates that a member should be included in the specification of the message.
    /// </summary>
    [AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true )]
    public class ProtoMemberAttribute : Attribute
    {
        /// <summary>
        /// Specifies the tag of this value.
        /// </summary>
        public ProtoMemberAttribute( int tag ) { }
    }
}

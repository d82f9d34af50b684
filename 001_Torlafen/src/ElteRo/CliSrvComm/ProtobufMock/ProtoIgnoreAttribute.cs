using System;

namespace ElteRo.CliSrvComm.ProtobufMock
{
    /// <summary>
    /// Forbids this property from being considered for the serialization model
    /// </summary>
    [AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true )]
    public class ProtoIgnoreAttribute : Attribute
    { }
}

using System;

namespace ElteRo.CliSrvComm.ProtobufMock
{
    /// <summary>
    /// Indicates the known-types to support for an interface or class.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Interface,
        AllowMultiple = true,
        Inherited = false )]
    public sealed class ProtoIncludeAttribute : Attribute
    {
        /// <summary>
        /// A null type becomes an empty type name; otherwise its assembly-qualified name is used.
        /// Neither constructor stores anything.
        /// </summary>
        public ProtoIncludeAttribute( int tag, Type knownType )
             : this( tag, knownType == null ? "" : knownType.AssemblyQualifiedName ) { }

        public ProtoIncludeAttribute( int tag, string knownTypeName ) { }
    }
}

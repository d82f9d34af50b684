using System;

namespace ElteRo.CliSrvComm.ProtobufMock
{
    /// <summary>
    /// For placement on classes and structs that are suitable to be serialized.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface,
        AllowMultiple = false,
        Inherited = false )]
    public sealed class ProtoContractAttribute : Attribute
    {
        /// <summary>
        /// Marker only: takes no settings and carries no data.
        /// </summary>
        public ProtoContractAttribute() { }
    }
}

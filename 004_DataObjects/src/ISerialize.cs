using System.IO;

namespace DataObjects
{
    /// <summary>
    /// Двоичная сериализация объекта
    /// </summary>
    public interface ISerialize
    {
        /// <summary>
        /// Implementations must read exactly what Serialize wrote, in the same order, so records
        /// can follow each other in one stream.
        /// </summary>
        void Serialize(BinaryWriter bw);
        void Deserialize(BinaryReader br);
    }
}

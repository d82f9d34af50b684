using System;
using System.IO;


namespace FentaTo
{
    /// <summary>
    /// Interfejs klasy obiektow potrzebnych dla klasy BaseCache
    /// </summary>
    public interface ICacheObj
    {
        /// <summary>
        /// Serialize and Deserialize must handle the same fields in the same order. BaseCache
        /// writes records back to back, with no length prefix.
        /// </summary>
        bool Serialize(BinaryWriter str);
        bool Deserialize(BinaryReader str);
        int Index { get; }
    }
        
    /// <summary>
    /// Bazowa klasa do przechowywania informacji (z cache) na serwerze
    /// </summary>
    public class BaseCacheObj: ICacheObj
    {
        /// <summary>
        /// Identyfikator obiektu na serwerze
        /// </summary>
        protected int mIndex;

        /// <summary>
        /// BaseCache.LoadFromFile creates items through this constructor, and Deserialize then
        /// fills them.
        /// </summary>
        public BaseCacheObj() { }

        public BaseCacheObj(int index)
        {
            mIndex = index;
        }

        /// <summary>
        /// Zapisuje obiekt do strumienia pliku
        /// </summary>
        /// <param name="str">Strumien pliku</param>
        /// <returns>Operacja zapisywania sie powiodla</returns>
        public virtual bool Serialize(BinaryWriter str)
        {
            // The index is the first field of every record. Overrides must call the base first in
            // both Serialize and Deserialize to keep that order.
            str.Write(mIndex);
            return true;
        }

        /// <summary>
        /// Wczytuje obiekt ze strumienia pliku
        /// </summary>
        /// <param name="str">Strumien pliku</param>
        /// <returns>Operacja wczytywania sie powiodla</returns>
        public virtual bool Deserialize(BinaryReader str)
        {
            mIndex = str.ReadInt32();
            return true;
        }

        /// <summary>
        /// Identyfikator obiektu na serwerze
        /// </summary>
        public int Index => mIndex;
    }
}

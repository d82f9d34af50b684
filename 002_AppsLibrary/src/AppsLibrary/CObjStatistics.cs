/*
 * Wraps a ClientDriversStats object so it can be stored and read as a cache object, with Serialize
 * and Deserialize handing the stream straight to it.
 */
using Galtavan.Requests;
using AppsLibrary.Communication;
using AppsLibrary.Cache;
using DataObjects;
using System.IO;


namespace AppsLibrary
{
    public class CObjStatistics : CObj
    {
        public ClientDriversStats Statistics = new ClientDriversStats();

        public CObjStatistics() 
            : base("statistics.dat")
        {
        }

        #region Write/Read
        public override void Serialize(BinaryWriter bw)
        {
            Statistics.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Statistics.Deserialize(br);
        }
        #endregion

        /// <summary>
        /// The copy holds a cloned statistics object, so changing it leaves this instance
        /// untouched.
        /// </summary>
        public CObjStatistics Clone()
        {
            CObjStatistics cStat = new CObjStatistics();
            cStat.Statistics = Statistics.Clone();

            return cStat;
        }
    }
}

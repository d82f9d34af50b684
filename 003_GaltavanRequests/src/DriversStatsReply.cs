/*
 * Wraps a ClientDriversStats object as the DriversStats reply. The base reply header is written
 * first, and then the statistics object writes and reads its own fields in the same stream.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    public class DriversStatsReply : GaltavanReply
    {
        public DriversStatsReply() : base(RequestType.DriversStats, ResultCodes.Ok) { }
        public DriversStatsReply(ResultCodes code) : base(RequestType.DriversStats, code) { }
        public DriversStatsReply Clone()
        {
            DriversStatsReply rep = new DriversStatsReply(ResultCode);
            // Takes the copy from Statistics.Clone() instead of assigning the same reference.
            rep.Statistics = Statistics.Clone();
            return rep;
        }
        public ClientDriversStats Statistics = new ClientDriversStats();
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            Statistics.Serialize(bw) ;
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Statistics.Deserialize(br);
        }
    }
}

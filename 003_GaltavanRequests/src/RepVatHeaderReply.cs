/*
 * Returns the RepVatHeader reply as four CounterState values, and each of them writes and reads
 * its own fields. Serialize and Deserialize walk the four values in the same fixed order after the
 * base reply header.
 */
using DataObjects;
using System.IO;

namespace Galtavan.Requests
{
    public class RepVatHeaderReply : GaltavanReply
    {
        public CounterState StartPeriod = new CounterState();
        public CounterState EndPeriod = new CounterState() ;
        public CounterState StartEvidence = new CounterState();
        public CounterState EndEvidence = new CounterState();
        public RepVatHeaderReply() : base(RequestType.RepVatHeader, ResultCodes.Ok){}
        public RepVatHeaderReply(ResultCodes code) : base(RequestType.RepVatHeader, code){}
        /// <summary>
        /// Fills the copy from each state's Clone() instead of assigning the same references.
        /// </summary>
        public RepVatHeaderReply Clone()
        {
            RepVatHeaderReply r = new RepVatHeaderReply(ResultCode);
            r.StartPeriod = StartPeriod.Clone();
            r.EndPeriod = EndPeriod.Clone();
            r.StartEvidence = StartEvidence.Clone();
            r.EndEvidence = EndEvidence.Clone();
            return r;
        }
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            StartPeriod.Serialize(bw);
            EndPeriod.Serialize(bw);
            StartEvidence.Serialize(bw);
            EndEvidence.Serialize(bw) ;
        }
        /// <summary>
        /// Must read the four states in the order Serialize wrote them, because reading EndPeriod
        /// before StartPeriod would swap their values.
        /// </summary>
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            StartPeriod.Deserialize(br);
            EndPeriod.Deserialize(br);
            StartEvidence.Deserialize(br);
            EndEvidence.Deserialize(br) ;
        }
    }
}

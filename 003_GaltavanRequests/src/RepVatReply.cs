/*
 * Holds a reply with four counter snapshots and a list of records, and can deep-copy itself or
 * round-trip through a binary stream. The stream layout is the base fields, then the four counter
 * states in fixed order, an int count, then each record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataObjects;
using System.IO;

namespace Galtavan.Requests
{
    public class RepVatReply : GaltavanReply
    {
        public List<RepVatRecord> Records = new List<RepVatRecord>();

        public CounterState StartPeriod = new CounterState();
        public CounterState EndPeriod = new CounterState();
        public CounterState StartEvidence = new CounterState();
        public CounterState EndEvidence = new CounterState();

        public RepVatReply() : base(RequestType.RepVat, ResultCodes.Ok) { }
        public RepVatReply(ResultCodes code) : base(RequestType.RepVat, code) { }

        /// <summary>
        /// Keeps the same result code and clones every counter and record, so later edits to the
        /// copy leave this reply unchanged.
        /// </summary>
        public RepVatReply Clone()
        {
            RepVatReply ret = new RepVatReply(ResultCode);
            ret.StartPeriod = StartPeriod.Clone();
            ret.EndPeriod = EndPeriod.Clone();
            ret.StartEvidence = StartEvidence.Clone();
            ret.EndEvidence = EndEvidence.Clone();
            for (int i = 0; i < Records.Count; i++)
                ret.Records.Add(Records[i].Clone());
            return ret;
        }

        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            StartPeriod.Serialize(bw);
            EndPeriod.Serialize(bw);
            StartEvidence.Serialize(bw);
            EndEvidence.Serialize(bw);
            // The count goes before the records so Deserialize knows how many to read; two records
            // write 2, then both records.
            bw.Write(Records.Count);
            Records.ForEach(r => r.Serialize(bw));
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            StartPeriod.Deserialize(br);
            EndPeriod.Deserialize(br);
            StartEvidence.Deserialize(br);
            EndEvidence.Deserialize(br);

            // Records are appended to the existing list, so any records already present are kept.
            // A count of zero or less reads none.
            int nCnt = br.ReadInt32();
            for (int i = 0; i < nCnt; i++)
            {
                RepVatRecord repVatRecord = new RepVatRecord();
                repVatRecord.Deserialize(br);
                Records.Add(repVatRecord);
            }
        }
    }
}

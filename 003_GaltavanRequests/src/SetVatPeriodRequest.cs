/*
 * Carries a SetVatPeriod update: IdMeasureObject (default -1), EppDate, the IsStart flag and a
 * float Value. These are written after the base header and read back in the same order.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class SetVatPeriodRequest : GaltavanRequest
    {
        public SetVatPeriodRequest() : base(RequestType.SetVatPeriod) { }
        public SetVatPeriodRequest Clone()
        {
            SetVatPeriodRequest r = new SetVatPeriodRequest();
            r.SessionID = SessionID;
            r.IdMeasureObject = IdMeasureObject;
            r.EppDate = EppDate;
            r.IsStart = IsStart;
            r.Value = Value;
            return r;
        }
        public int IdMeasureObject = -1;
        public int EppDate;
        public bool IsStart;
        public float Value;
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(IdMeasureObject);
            bw.Write(EppDate);
            // The bool takes one byte and Value takes four, so the body is 4 + 4 + 1 + 4 = 13
            // bytes. ReadBoolean and ReadSingle must stay in step with these writes.
            bw.Write(IsStart);
            bw.Write(Value);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            IdMeasureObject = br.ReadInt32();
            EppDate = br.ReadInt32();
            IsStart = br.ReadBoolean();
            Value = br.ReadSingle(); 
        }


    }
}

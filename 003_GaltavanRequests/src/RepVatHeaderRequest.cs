/*
 * Holds a request with two integer bounds and a vehicle id. It writes them to a binary stream
 * after the base request's fields and reads them back in the same order.
 */
using System.IO;

namespace Galtavan.Requests
{
    public class RepVatHeaderRequest : GaltavanRequest
    {
        public int From;

        public int To;

        public int VehicleId;

        public RepVatHeaderRequest() : base(RequestType.RepVatHeader) { }

        /// <summary>
        /// Copies SessionID and the three integers; the request type comes from the constructor.
        /// </summary>
        public RepVatHeaderRequest Clone()
        {
            return new RepVatHeaderRequest() { SessionID = this.SessionID, From = this.From, To = this.To, VehicleId = this.VehicleId };
        }

        /// <summary>
        /// Writes each field as a 4-byte int after the base fields; Deserialize must read them in
        /// this same order or the stream misaligns.
        /// </summary>
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(this.From);
            bw.Write(this.To);
            bw.Write(this.VehicleId);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            this.From = br.ReadInt32();
            this.To = br.ReadInt32();
            this.VehicleId = br.ReadInt32();
        }
    }
}

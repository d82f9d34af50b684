/*
 * Asks for the vehicle models that belong to the mark given by IdMark, sent as one int after the
 * shared request header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
    public class VehicleModelsRequest : GaltavanRequest
    {
        public int IdMark;

        public VehicleModelsRequest() : base(RequestType.VehicleModels)
        {
        }

        /// <summary>
        /// Clone also copies Type, so a Type value set after construction carries over to the copy.
        /// </summary>
        public VehicleModelsRequest Clone()
        {
            VehicleModelsRequest req = new VehicleModelsRequest();
            req.SessionID = this.SessionID;
            req.Type = this.Type;
            req.IdMark = this.IdMark;
            return req;
        }

        public override void Serialize(System.IO.BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(IdMark);
        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            base.Deserialize(br);
            IdMark = br.ReadInt32();
        }
    }
}

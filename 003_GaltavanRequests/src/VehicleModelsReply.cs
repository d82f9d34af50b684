/*
 * Returns vehicle models as an int count followed by each VehicleModel's own serialization, after
 * the shared header. Deserialize appends one new VehicleModel per count, so it expects the empty
 * list a new reply starts with.
 */
using System;
using System.Collections.Generic;
using DataObjects;
using System.IO;

namespace Galtavan.Requests
{
    public class VehicleModelsReply : GaltavanReply
    {
        public List<VehicleModel> Models = new List<VehicleModel>();

        public VehicleModelsReply() : base(RequestType.VehicleModels, ResultCodes.Ok)
        {
        }

        public VehicleModelsReply(ResultCodes code) : base(RequestType.VehicleModels, code)
        {
        }

        public VehicleModelsReply Clone()
        {
            // The parameterless constructor starts from Ok, and then ResultCode and Type are set
            // by hand from this instance.
            VehicleModelsReply reply = new VehicleModelsReply();
            reply.ResultCode = this.ResultCode;
            reply.Type = this.Type;
            reply.Models = new List<VehicleModel>();
            // Unlike most replies here, elements are added as they are, without a Clone call; only
            // the list object is created anew.
            foreach (VehicleModel m in Models)
            {
                reply.Models.Add(m);
            }
            return reply;
        }

        public override void Serialize(System.IO.BinaryWriter bw)
        {
            base.Serialize(bw);

            bw.Write(Models.Count);
            for (int i = 0; i < Models.Count; i++)
            {
                Models[i].Serialize(bw);
            }
        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            base.Deserialize(br);

            // A count of 0 leaves Models empty; a count of 3 reads three models back to back.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                VehicleModel m = new VehicleModel();
                m.Deserialize(br);
                Models.Add(m);
            }
        }
    }
}

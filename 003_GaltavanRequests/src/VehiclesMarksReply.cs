/*
 * Returns the vehicle marks as an int count followed by each VehicleMark's own serialization,
 * after the shared header. Deserialize appends one new VehicleMark per count to the list a new
 * reply starts with.
 */
using System;
using System.Collections.Generic;
using DataObjects;
using System.IO;

namespace Galtavan.Requests
{
    public class VehiclesMarksReply : GaltavanReply
    {
        public List<VehicleMark> Marks = new List<VehicleMark>();

        public VehiclesMarksReply() : base(RequestType.VehiclesMarks, ResultCodes.Ok)
        {
        }

        public VehiclesMarksReply(ResultCodes code) : base(RequestType.VehiclesMarks, code)
        {
        }

        public VehiclesMarksReply Clone()
        {
            // Starts from Ok; ResultCode and Type are then overwritten from this instance.
            var reply = new VehiclesMarksReply();
            reply.ResultCode = this.ResultCode;
            reply.Type = this.Type;
            reply.Marks = new List<VehicleMark>();
            // Marks are added as they are, without a Clone call; only the list object is created
            // anew.
            foreach (VehicleMark m in Marks)
            {
                reply.Marks.Add(m);
            }
            return reply;
        }

        public override void Serialize(System.IO.BinaryWriter bw)
        {
            base.Serialize(bw);

            bw.Write(Marks.Count);
            for (int i = 0; i < Marks.Count; i++)
            {
                Marks[i].Serialize(bw);
            }
        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            base.Deserialize(br);

            // A count of 0 leaves Marks empty; a count of 2 reads two marks back to back.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                VehicleMark m = new VehicleMark();
                m.Deserialize(br);
                Marks.Add(m);
            }
        }
    }
}

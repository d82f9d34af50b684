/*
 * Carries the GetActiveCars reply, a request id plus vehicle ids, and moves it to and from a
 * binary stream after the base reply header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Galtavan.Requests
{
    public class ActiveCarsReply : GaltavanReply
    {
        public ActiveCarsReply() : base(RequestType.GetActiveCars, ResultCodes.Ok) { }
        public ActiveCarsReply(ResultCodes code) : base(RequestType.GetActiveCars, code) { }
        /// <summary>
        /// Copies the ids into a new list, so changing the clone's Vehicles leaves this reply
        /// untouched.
        /// </summary>
        public ActiveCarsReply Clone()
        {
            ActiveCarsReply r = new ActiveCarsReply(ResultCode);
            r.IdRequest = IdRequest;
            foreach (int i in Vehicles)
                r.Vehicles.Add(i);
            return r;
        }
        public long IdRequest;

        public List<int> Vehicles = new List<int>();
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(IdRequest);
            bw.Write(Vehicles.Count);
            for (int i = 0; i < Vehicles.Count; i++)
                bw.Write(Vehicles[i]);
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            IdRequest = br.ReadInt64();
            // Reads the count, then that many ids, appending them to Vehicles; 3 ids make 8 + 4 +
            // 12 = 24 bytes after the header.
            int c = br.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                int id = br.ReadInt32();
                Vehicles.Add(id);
            }
        }
    }
}

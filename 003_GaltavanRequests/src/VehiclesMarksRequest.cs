/*
 * Asks for all vehicle marks. The request has no body, and its Serialize and Deserialize only pass
 * through to the shared header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
    public class VehiclesMarksRequest : GaltavanRequest
    {
        public VehiclesMarksRequest() : base(RequestType.VehiclesMarks)
        {
        }

        /// <summary>
        /// Clone copies Type too, keeping any value set after construction.
        /// </summary>
        public VehiclesMarksRequest Clone()
        {
            VehiclesMarksRequest req = new VehiclesMarksRequest();
            req.SessionID = this.SessionID;
            req.Type = this.Type;
            return req;
        }

        public override void Serialize(System.IO.BinaryWriter bw)
        {
            base.Serialize(bw);
        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            base.Deserialize(br);
        }
    }
}

/*
 * Returns route segments for the Routes request. After the base reply header it writes the segment
 * count and then each RouteSegment's own data, and it reads them back the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    public class RoutesReply : GaltavanReply
    {
        public RoutesReply() : base(RequestType.Routes, ResultCodes.Ok){}
        public RoutesReply(ResultCodes code) : base(RequestType.Routes, code){}
        public RoutesReply Clone()
        {
            RoutesReply rep = new RoutesReply(ResultCode);
            // Fills the copy with what each segment's Clone returns, not with the original
            // objects.
            foreach(var r in Segments)
                rep.Segments.Add(r.Clone()) ;
            return rep;
        }
        public List<RouteSegment> Segments = new List<RouteSegment>();
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(Segments.Count) ;
            for (int i = 0; i < Segments.Count; i++)
                Segments[i].Serialize(bw) ;
        }
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            // Makes a new RouteSegment for each of the count entries and appends it to Segments,
            // so a count of 0 adds nothing.
            int count = br.ReadInt32() ;
            for (int i = 0; i < count; i++)
            {
                RouteSegment s = new RouteSegment() ;
                s.Deserialize(br);
                Segments.Add(s) ;
            }
        }
    }

}

/*
 * Returns route segments for the RoutesPerson request. After the base reply header comes a segment
 * count, followed by each RouteSegment's own serialized form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    public class RoutesPersonReply : GaltavanReply
    {
        public RoutesPersonReply() : base(RequestType.RoutesPerson, ResultCodes.Ok){}
        public RoutesPersonReply(ResultCodes code) : base(RequestType.RoutesPerson, code){}
        public RoutesPersonReply Clone()
        {
            RoutesPersonReply rep = new RoutesPersonReply(ResultCode);
            // The new list receives whatever each segment's Clone returns, not the original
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
            // Builds a new RouteSegment for each entry and lets it read its own fields. Segments
            // are appended, so a count of 0 adds nothing.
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

/*
 * Describes a geographic area as a list of points with a type code, copies it deeply, and writes
 * or reads it in binary with the points inlined after a count. GetMidPoint picks a representative
 * position by type: the first point of a circle, the middle list entry of a line, or the centre of
 * a polygon's bounding box.
 */
using System;
using System.IO;

namespace DataObjects
{
  public class Area : ISerialize
  {
    public int IdArea;
    public string Name = "";
    public string Info = "";
    public short IdAreaType;
    /// <summary>
    /// Izrazeno v metrih
    /// </summary>
    public double Tolerance;
    public bool Archived;
    public int IdTrigger;
    /// <summary>
    /// Point order matters: AreaTester treats a circle as a centre followed by a rim point, and
    /// walks lines and polygons in list order.
    /// </summary>
    public System.Collections.Generic.List<AreaPointObj> Points = new System.Collections.Generic.List<AreaPointObj>(2);
    public int IdAreaTag = -1;

    public Area()
    {
    }

    /// <summary>
    /// Make a deep copy of Area object
    /// </summary>
    /// <returns>Deep copy of </returns>
    public Area Clone()
    {
      Area result = new Area();
      result.IdArea = IdArea;
      result.Name = Name;
      result.Info = Info;
      result.IdAreaType = IdAreaType;
      result.Tolerance = Tolerance;
      result.Archived = Archived;
      result.IdTrigger = IdTrigger;
      result.IdAreaTag = IdAreaTag;

      // Each point is cloned, so edits to the copy's points don't reach the original.
      result.Points = new System.Collections.Generic.List<AreaPointObj>(Points.Count);
      foreach (var pt in Points)
        result.Points.Add(pt.Clone());

      return result;
    }

    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdArea);
      bw.Write(Name);
      bw.Write(Info);
      bw.Write(IdAreaType);
      bw.Write(Tolerance);
      bw.Write(Archived);
      bw.Write(IdTrigger);
      bw.Write(IdAreaTag);

      // Points are written inline as id, latitude, longitude, rather than through a point
      // serializer.
      bw.Write(Points.Count);
      foreach (var pt in Points)
      {
        bw.Write(pt.IdPoint);
        bw.Write(pt.Latitude);
        bw.Write(pt.Longitude);
      }
    }

    public void Deserialize(BinaryReader br)
    {
      IdArea = br.ReadInt32();
      Name = br.ReadString();
      Info = br.ReadString();
      IdAreaType = br.ReadInt16();
      Tolerance = br.ReadDouble();
      Archived = br.ReadBoolean();
      IdTrigger = br.ReadInt32();
      IdAreaTag = br.ReadInt32();

      int count = br.ReadInt32();
      // A negative count returns before Points is cleared, leaving any earlier points in place.
      if (count < 0)
        return;

      Points.Clear();
      for (int i = 0; i < count; i++)
      {
        AreaPointObj pt = new AreaPointObj();
        pt.IdPoint = br.ReadInt32();
        pt.Latitude = br.ReadDouble();
        pt.Longitude = br.ReadDouble();
        Points.Add(pt);
      }
    }

    /// <summary>
    /// True if parameters are set to valid values, false otherwise.
    /// </summary>
    /// <param name="latitude">Mid point latitude</param>
    /// <param name="longitude">Mid point longitude</param>
    /// <returns></returns>
    public bool GetMidPoint(out double latitude, out double longitude)
    {
      // 361 lies outside every valid latitude and longitude, so callers see an out-of-range
      // position whenever false is returned.
      latitude = longitude = 361;
      if (IdAreaType == AreaTester.circle)
      {
        if ((Points == null) || (Points.Count < 1))
          return false;

        latitude = Points[0].Latitude;
        longitude = Points[0].Longitude;
        return true;
      }
      else if (IdAreaType == AreaTester.line)
      {
        if ((Points == null) || (Points.Count < 1))
          return false;
        // Count / 2 picks the middle entry: 5 points give index 2, and 4 points also give index 2,
        // which is the third point.
        latitude = Points[Points.Count / 2].Latitude;
        longitude = Points[Points.Count / 2].Longitude;
        return true;
      }
      else if (IdAreaType == AreaTester.polygon)
      {
        if ((Points == null) || (Points.Count < 1))
          return false;

        //We will take an arbitrary point and search for a bounding rectangle
        double minLat = Points[0].Latitude;
        double minLon = Points[0].Longitude;
        double maxLat = Points[0].Latitude;
        double maxLon = Points[0].Longitude;

        foreach (var pt in Points)
        {
          if (minLat > pt.Latitude)
            minLat = pt.Latitude;
          if (minLon > pt.Longitude)
            minLon = pt.Longitude;
          if (maxLat < pt.Latitude)
            maxLat = pt.Latitude;
          if (maxLon < pt.Longitude)
            maxLon = pt.Longitude;
        }

        // Example: latitudes of 46.0 and 46.4 give 46.2; this is the bounding-box centre, not the
        // area centroid.
        latitude = (maxLat + minLat) / 2.0;
        longitude = (maxLon + minLon) / 2.0;
        return true;
      }
      // Any type code other than circle (3), line (4) or polygon (5) yields false.
      return false;
    }
  }
}

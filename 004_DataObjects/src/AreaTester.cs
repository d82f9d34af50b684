using System;

namespace DataObjects
{
  public static class AreaTester
  {
    /// <summary>
    /// These are IdAreaType values. InArea returns false for any other type.
    /// </summary>
    public const int circle = 3;
    public const int line = 4;
    public const int polygon = 5;

    public static bool InArea(Area area, double latitude, double longitude)
    {
      switch (area.IdAreaType)
      {
        case circle:
          return InCircleArea(area, latitude, longitude);
        case polygon:
          return InPolygonArea(area, latitude, longitude);
        case line:
          return InLineArea(area, latitude, longitude);

      }
      return false;
    }

    /// <summary>
    /// Ray casting point in polygon algorithm
    /// </summary>
    /// <param name="area"></param>
    /// <param name="latitude"></param>
    /// <param name="longitude"></param>
    /// <returns></returns>
    public static bool InPolygonArea(Area area, double latitude, double longitude)
    {
      // Fewer than three points cannot enclose anything, so the point counts as outside.
      if (area.Points.Count < 3)
        return false;
      int tmpIndex = 0;
      int cnt = 0;

      for (int k = 0; k < area.Points.Count; k++)
      {
        // Wrapping to point 0 makes sure the closing edge, from the last point back to the first,
        // is tested.
        tmpIndex = k + 1;
        if (tmpIndex == area.Points.Count)
          tmpIndex = 0;

        AreaPointObj pt1 = area.Points[k];
        AreaPointObj pt2 = area.Points[tmpIndex];

        // Half-open latitude test. A vertex at exactly the point's latitude is counted for only
        // one of its two edges, and edges of constant latitude are never counted.
        if (((latitude >= pt1.Latitude) && (latitude < pt2.Latitude)) ||
          ((latitude < pt1.Latitude) && (latitude >= pt2.Latitude)))
          if (DetPts(pt1, pt2, latitude, longitude) > 0)
            cnt++;
      }
      // An odd number of crossings means inside.
      return cnt % 2 != 0;
    }
    /// <summary>
    /// Pomozna funkcija za InPolygonArea
    /// </summary>
    /// <param name="pt1"></param>
    /// <param name="pt2"></param>
    /// <param name="latitude"></param>
    /// <param name="longitude"></param>
    /// <returns></returns>
    private static double DetPts(AreaPointObj pt1, AreaPointObj pt2, double latitude, double longitude)
    {
      // The determinant puts the lower-latitude end first, so its sign does not depend on edge
      // direction. It is positive when the point's longitude exceeds the edge's longitude at that
      // latitude, i.e. the edge lies west of the point.
      if (pt1.Latitude > pt2.Latitude)
        return pt2.Latitude * pt1.Longitude + pt1.Latitude * longitude + latitude * pt2.Longitude - latitude * pt1.Longitude - pt2.Latitude * longitude - pt1.Latitude * pt2.Longitude;
      else
        return pt1.Latitude * pt2.Longitude + pt2.Latitude * longitude + latitude * pt1.Longitude - latitude * pt2.Longitude - pt1.Latitude * longitude - pt2.Latitude * pt1.Longitude;
    }

    public static bool InCircleArea(Area area, double latitude, double longitude)
    {
      // Exactly two points are expected: the centre, then any point on the rim. The distance
      // between them is the radius.
      if (area.Points.Count != 2)
        return false;
      AreaPointObj center = area.Points[0];
      AreaPointObj pt = area.Points[1];
      double radius = PointsDistance(center, pt.Latitude, pt.Longitude);
      double distance = PointsDistance(center, latitude, longitude);
      // A negative value is the failure marker from PointsDistance.
      if (radius < 0 || distance < 0)
        return false;

      // The comparison is strict, so a point exactly on the rim is outside.
      return distance < radius;
    }

    private static double PointsDistance(AreaPointObj center, double latitude, double longitude)
    {
      return PointsDistance(center.Latitude, center.Longitude, latitude, longitude);
    }

    public static bool InLineArea(Area area, double latitude, double longitude)
    {
      if (area.Points.Count < 2)
        return false;

      int tmp = 0;
      for (int i = 0; i < area.Points.Count; i++)
      {
        tmp = i + 1;
        // The last point has no following segment.
        if (tmp == area.Points.Count)
          break;
        AreaPointObj pt1 = area.Points[i];
        AreaPointObj pt2 = area.Points[tmp];

        // PointsDistance returns kilometres; multiplying by 1000 gives metres to compare with
        // Tolerance.
        double tmpD = PointsDistance(pt1, latitude, longitude) * 1000;
        if (tmpD >= 0 && tmpD <= area.Tolerance)
          return true;

        tmpD = PointsDistance(pt2, latitude, longitude) * 1000;
        if (tmpD >= 0 && tmpD <= area.Tolerance)
          return true;

        // Between the vertices, the point is also accepted when it lies close to the segment
        // itself.
        if (NearSegment(pt1, pt2, area.Tolerance, latitude, longitude))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Checks distance between point and segmet.
    /// </summary>
    /// <param name="pt1">Start point of segment</param>
    /// <param name="pt2">End point of a segment</param>
    /// <param name="tolerance">Tolerance in [m]</param>
    /// <param name="latitude">Point latitude</param>
    /// <param name="longitude">Point longitude</param>
    /// <returns>True if tolerance is larger then distance</returns>
    private static bool NearSegment(AreaPointObj pt1, AreaPointObj pt2, double tolerance, double latitude, double longitude)
    {
      //Check forward segment start & end point
      double l = -(pt2.Longitude - pt1.Longitude);
      double k = (pt2.Latitude - pt1.Latitude);
      double n = pt1.Latitude * pt2.Longitude - pt2.Latitude * pt1.Longitude;
      double distance = l * latitude + k * longitude + n;
      double lk = Math.Sqrt(l * l + k * k);
      // Perpendicular distance to the infinite line through both ends, in degrees, times 111.12 km
      // per degree and 1000 to get metres. Degrees of latitude and longitude are treated as equal
      // lengths. Two identical ends give 0/0, which is NaN, and the result is false.
      distance = Math.Abs(distance) / lk * 111.12 * 1000.0; //111.12 conversion factor
      if (double.IsNaN(distance) || distance > tolerance)
        return false;

      //Check backward segment
      double fromLat = (pt1.Latitude + pt2.Latitude) / 2.0;
      double fromLon = (pt1.Longitude + pt2.Longitude) / 2.0;

      // This is the line through the segment midpoint, perpendicular to the segment. The distance
      // to it is compared with half the segment length, both in kilometres, so the point must fall
      // alongside the segment and not beyond an end.
      l = pt2.Latitude - pt1.Latitude;
      k = pt2.Longitude - pt1.Longitude;
      n = -k * fromLon - l * fromLat;
      distance = l * latitude + k * longitude + n;
      // lk from the first check is the segment length, and so the length of this normal too.
      distance = Math.Abs(distance) / lk * 111.12;
      if (double.IsNaN(distance) || distance > lk * 111.12 / 2.0)
        return false;

      return true;
    }


    /// <summary>
    /// The Haversine Formula
    /// </summary>
    /// <param name="lat1">lattitude 1</param>
    /// <param name="lon1">longitude 1</param>
    /// <param name="lat2">lattitude 2</param>
    /// <param name="lon2">longitude 2</param>
    /// <returns></returns>
    public static double PointsDistance(double lat1, double lon1, double lat2, double lon2)
    {
      // π/180.
      double PI_DEG_TO_RAD = 0.01745329251994329444;
      double ptLat1 = lat1 * PI_DEG_TO_RAD;
      double ptLat2 = lat2 * PI_DEG_TO_RAD;
      double deltaLon = (lon1 - lon2) * PI_DEG_TO_RAD;
      // Cosine of the central angle between the two points, by the spherical law of cosines.
      double pnTmpVal1 = Math.Sin(ptLat1) * Math.Sin(ptLat2) + Math.Cos(ptLat1) * Math.Cos(ptLat2) * Math.Cos(deltaLon);
      if (double.IsNaN(pnTmpVal1))
        return -1;
      // Rounding can push the cosine just past ±1, where Acos yields NaN. In that case -1 is
      // returned as a failure.
      double pnkRet = Math.Acos(pnTmpVal1);
      if (double.IsNaN(pnkRet))
        return -1;
      // The angle is converted back to degrees at 111.12 km per degree: points one degree of
      // latitude apart are 111.12 km apart.
      return pnkRet * (180.0 / Math.PI) * 111.12; //pretvorba v kilometre ;
    }
  }
}

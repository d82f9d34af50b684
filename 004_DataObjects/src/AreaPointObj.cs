/*
 * One vertex of an area, with an id and coordinates in degrees.
 */
namespace DataObjects
{
  public class AreaPointObj
  {
    public int IdPoint;
    public double Longitude;
    public double Latitude;
    public AreaPointObj()
    {
    }
    /// <summary>
    /// Arguments come longitude first and then latitude, the reverse of the order in which Area
    /// writes them.
    /// </summary>
    public AreaPointObj(int id, double lon, double lat)
    {
      this.IdPoint = id;
      Longitude = lon;
      Latitude = lat;
    }
    /// <summary>
    /// Returns the copy of a point
    /// </summary>
    /// <returns></returns>
    public AreaPointObj Clone()
    {
      return new AreaPointObj()
      {
        IdPoint = IdPoint,
        Longitude = Longitude,
        Latitude = Latitude
      };
    }
  }
}

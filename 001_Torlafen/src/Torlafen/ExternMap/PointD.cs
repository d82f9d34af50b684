/*
 * Mutable X/Y pair of doubles; as a class, its corners and endpoints are edited in place.
 */
namespace Torlafen.ExternMap
{
	public class PointD
	{
		private double mX;
		private double mY;

		public PointD()
		{
		}

		public double X
		{
			get { return mX; }
			set { mX = value; }
		}
		public double Y
		{
			get { return mY; }
			set { mY = value; }
		}
	}
}

/*
 * Rectangle stored as two corner points, with width and height derived from them rather than
 * stored.
 */
namespace Torlafen.ExternMap
{
	public class RectangleD
	{
		private PointD mLeftUper = new PointD();
		private PointD mRightDown = new PointD();

		public RectangleD()
		{ }

		public PointD LeftUperCorner
		{
			get { return mLeftUper; }
			set { mLeftUper = value; }
		}

		public PointD RightDownCorner
		{
			get { return mRightDown; }
			set { mRightDown = value; }
		}

		/// <summary>
		/// Ширина.
		/// </summary>
		public double Width
		{
			// Positive only when the right corner's X exceeds the left corner's.
			get { return mRightDown.X - mLeftUper.X; }
		}

		/// <summary>
		/// Высота.
		/// </summary>
		public double Height
		{
			// Y grows upward here, so upper minus lower: an upper Y of 55.8 and a lower Y of 55.7
			// give 0.1.
			get { return mLeftUper.Y - mRightDown.Y; }
		}
	}
}

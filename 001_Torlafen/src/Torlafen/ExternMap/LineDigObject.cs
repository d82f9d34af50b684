using System;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект отрезка на цифровой карте.
	/// </summary>
	public class LineDigObject : MapDigObject
	{
		//начало и конец линии
		PointD mStart = new PointD();
		/// <summary>
		/// Both points exist from construction so the loader can set their fields in place.
		/// </summary>
		PointD mStop = new PointD();

		//ширина линии
		private int mWidth = 1;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public LineDigObject()
		{
			// Type is fixed by the constructor so WriteObjects' cast matches.
			Type = MapDigObjectTypes.Line;
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public LineDigObject(MapDigObject ob)
			: base(ob)
		{
			Type = MapDigObjectTypes.Line;
		}

		/// <summary>
		/// Начало.
		/// </summary>
		public PointD Start
		{
			// The setter replaces the point instance, which may then be shared with the caller.
			get { return mStart; }
			set { mStart = value; }
		}

		/// <summary>
		/// Конец.
		/// </summary>
		public PointD Stop
		{
			get { return mStop; }
			set { mStop = value; }
		}

		/// <summary>
		/// Ширина линии.
		/// </summary>
		public int Width
		{
			get { return mWidth; }
			// Width is stored as an int and written before the coordinates.
			set { mWidth = value; }
		}
	}
}

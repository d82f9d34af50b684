using System;
using System.Collections.Generic;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект полилинии на цифровой карте.
	/// </summary>
	public class PolyLineDigObject : MapDigObject
	{
		//массив точек
		List<PointD> mPoints = new List<PointD>();

		//ширина линии
		int mWidth = 1;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public PolyLineDigObject()
		{
			// Type is set here so a new instance saves as a polyline.
			Type = MapDigObjectTypes.Polyline;
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public PolyLineDigObject(MapDigObject ob)
			: base(ob)
		{
			// Points starts empty; the loader fills it after construction.
			Type = MapDigObjectTypes.Polyline;
		}

		/// <summary>
		/// Точки.
		/// </summary>
		public List<PointD> Points
		{
			get { return mPoints; }
			// The setter replaces the list; a null list would make saving throw.
			set { mPoints = value; }
		}

		/// <summary>
		/// Ширина линии.
		/// </summary>
		public int Width
		{
			get { return mWidth; }
			set { mWidth = value; }
		}
	}
}

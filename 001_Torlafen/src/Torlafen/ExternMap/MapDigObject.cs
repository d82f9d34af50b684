using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект на цифровой карте.
	/// </summary>
	public class MapDigObject
	{
		//тип
		MapDigObjectTypes mType;

		//уникальный id
		private long mID;

		//масштаб
		private byte mZoom;

		//ID слоя
		private int mLayerID;

		//цвет(ARGB)
		private Color mColor = Color.Black;

		//регионы
		private RectangleD mRect;

		//регион объекта
		private int mRegionID;

		//тип линии
		private DashStyle mLineType;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public MapDigObject()
		{
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public MapDigObject(MapDigObject ob)
		{
			// Type is not copied; each derived constructor sets its own.
			mID = ob.ID;
			mZoom = ob.Zoom;
			mLayerID = ob.LayerID;
			mColor = ob.Color;
			// Rect is shared by reference with the source object, not copied.
			mRect = ob.Rect;
			mRegionID = ob.RegionID;
			mLineType = ob.LineType;
		}

		/// <summary>
		/// Тип.
		/// </summary>
		public MapDigObjectTypes Type
		{
			get { return mType; }
			set { mType = value; }
		}

		/// <summary>
		/// Уникальный id.
		/// </summary>
		public long ID
		{
			get { return mID; }
			set { mID = value; }
		}

		/// <summary>
		/// Масштаб.
		/// </summary>
		public byte Zoom
		{
			// Lowest zoom at which the object is listed; ExternMapDS lists it for every zoom up to
			// 18.
			get { return mZoom; }
			set { mZoom = value; }
		}

		/// <summary>
		/// ID слоя.
		/// </summary>
		public int LayerID
		{
			get { return mLayerID; }
			set { mLayerID = value; }
		}

		/// <summary>
		/// ARGB цвет.
		/// </summary>
		public Color Color
		{
			get { return mColor; }
			set { mColor = value; }
		}

		/// <summary>
		/// Прямоугольник.
		/// </summary>
		public RectangleD Rect
		{
			get { return mRect; }
			set { mRect = value; }
		}

		/// <summary>
		/// Id регионов.
		/// </summary>
		public int RegionID
		{
			// Set by Regionalize on save: 1 to 4 for the 2x2 grid, 5 to 20 for the 4x4 grid.
			get { return mRegionID; }
			set { mRegionID = value; }
		}

		/// <summary>
		/// Тип линии.
		/// </summary>
		public DashStyle LineType
		{
			get { return mLineType; }
			set { mLineType = value; }
		}
	}
}

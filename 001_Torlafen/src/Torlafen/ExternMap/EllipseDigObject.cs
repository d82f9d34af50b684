using System;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект эллипса на цифровой карте.
	/// </summary>
	public class EllipseDigObject : MapDigObject
	{
		//ширина линии
		private int mWidth = 1;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public EllipseDigObject()
		{
			// Constructors fix Type so the save switch reaches SaveEllipseObject.
			Type = MapDigObjectTypes.Elipse;
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public EllipseDigObject(MapDigObject ob)
			: base(ob)
		{
			// Base fields are copied first, then Type is set, since the copy constructor skips it.
			Type = MapDigObjectTypes.Elipse;
		}

		/// <summary>
		/// Ширина линии.
		/// </summary>
		public int Width
		{
			// This is the only field saved beyond the base record.
			get { return mWidth; }
			set { mWidth = value; }
		}
	}
}

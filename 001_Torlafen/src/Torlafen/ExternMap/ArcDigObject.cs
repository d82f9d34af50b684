using System;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект дуги на цифровой карте.
	/// </summary>
	public class ArcDigObject : MapDigObject
	{
		//угол начала
		private double mStartAngle;
		//угол окончания
		private double mSweepAngle;
		//ширина линии
		private int mWidth = 1;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public ArcDigObject()
		{
			// Type is fixed so saving casts to ArcDigObject.
			Type = MapDigObjectTypes.Arc;
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public ArcDigObject(MapDigObject ob)
			: base(ob)
		{
			// Base fields come from the copy constructor; the angles are read afterward.
			Type = MapDigObjectTypes.Arc;
		}

		/// <summary>
		/// Угол начала.
		/// </summary>
		public double StartAngle
		{
			// Stored as a double and written as 8 bytes.
			get { return mStartAngle; }
			set { mStartAngle = value; }
		}

		/// <summary>
		/// Угол окончания.
		/// </summary>
		public double SweepAngle
		{
			get { return mSweepAngle; }
			// The sweep is read and written right after StartAngle.
			set { mSweepAngle = value; }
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

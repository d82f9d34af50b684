using System.Drawing;

namespace Torlafen.POI
{
	/// <summary>
	/// Класс, описывающий точки POI.
	/// </summary>
	public class POI
	{
		//иконка
		private Image mIcon;

		//название
		string mName = "";
		//описание
		string mDesc = "";

		//широта
		private double mLatitude;

		//долгота
		private double mLongitude;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public POI()
		{
		}

		/// <summary>
		/// Иконка объекта.
		/// </summary>
		public Image Icon
		{
			// Set by Open to the owning subcategory's icon, so the icon is not saved per point.
			get
			{ return mIcon; }
			set
			{ mIcon = value; }
		}

		/// <summary>
		/// Название объекта.
		/// </summary>
		public string Name
		{
			get
			{ return mName; }
			set
			{ mName = value; }
		}

		/// <summary>
		/// Описание объекта.
		/// </summary>
		public string Descritpion
		{
			// Saved and loaded as the desc attribute.
			get
			{ return mDesc; }
			set
			{ mDesc = value; }
		}

		/// <summary>
		/// Широта.
		/// </summary>
		public double Latitude
		{
			// Compared against the north and south bounds in POICategory.GetPOIList.
			get
			{ return mLatitude; }
			set
			{ mLatitude = value; }
		}

		/// <summary>
		/// Долгота.
		/// </summary>
		public double Longitude
		{
			get
			{ return mLongitude; }
			set
			{ mLongitude = value; }
		}
	}
}

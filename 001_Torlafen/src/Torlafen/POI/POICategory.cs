using System.Collections.Generic;
using System.Drawing;

namespace Torlafen.POI
{
	/// <summary>
    /// Класс, описывающий категорию ПОИ.
	/// </summary>
	public class POICategory
	{
		//id
		private int mID;

		//имя
		private string mName = "";

		//файл точек
		private string mPOIFile = "";

		//файл иконки
		private string mIconFile = "";

		//минимальный масштаб
		private int mMinZoom = -1;

		//иконка
		private Image mIcon;

		//категория верхнего уровня
		private bool mMainCategory;

		//список РОИ в категории
		private List<POI> mPOI;

		//подкатегории
		private List<POICategory> mCategories;

		/// <summary>
		/// Конструктор категории.
		/// </summary>
		public POICategory()
		{
			//создаём список POI
			mPOI = new List<POI>();

			//список под-категорий
			mCategories = new List<POICategory>();
		}

		/// <summary>
		/// Получить массив объектов в границах карт и слегка за их пределами.
		/// </summary>
		/// <param name="lat1">Северная граница.</param>
		/// <param name="lon1">Западная граница.</param>
		/// <param name="lat2">Южная граница.</param>
		/// <param name="lon2">Восточная граница.</param>
		/// <param name="zoom">Масштаб.</param>
		/// <returns>Массив POI.</returns>
		public List<POI> GetPOIList(double lat1, double lon1, double lat2, double lon2, int zoom)
		{
			//создаём результат
			List<POI> result = new List<POI>();

			//если масштаб ниже минимального
			if (zoom < MinZoom)
			{ return result; }

			//перебираем масиив всех точек
			foreach (POI poi in mPOI)
			{
				//если находится в рамке - добавляем точку в результат
				if ((lat1 >= poi.Latitude) &&
					(lat2 <= poi.Latitude) &&
					(lon1 <= poi.Longitude) &&
					(lon2 >= poi.Longitude))
				{ result.Add(poi); }
			}

			//возвращаем массив объектов в рамке
			return result;
		}

		/// <summary>
		/// Id категории.
		/// </summary>
		public int ID
		{
			// ID is unique only if callers take new values from ExternPoiDS.GetUniqueID.
			get
			{ return mID; }
			set
			{ mID = value; }
		}

		/// <summary>
		/// Название категории.
		/// </summary>
		public string Name
		{
			get
			{ return mName; }
			set
			{ mName = value; }
		}

		/// <summary>
		/// Файл с ПОИ.
		/// </summary>
		public string POIFile
		{
			get
			{ return mPOIFile; }
			set
			{ mPOIFile = value; }
		}

		/// <summary>
		/// Файл иконки.
		/// </summary>
		public string IconFile
		{
			get
			{ return mIconFile; }
			set
			{ mIconFile = value; }
		}

		/// <summary>
		/// Иконка категории.
		/// </summary>
		public Image Icon
		{
			get
			{ return mIcon; }
			set
			{ mIcon = value; }
		}

		/// <summary>
		/// Категория верхнего уровня?
		/// </summary>
		public bool MainCategory
		{
			get
			{ return mMainCategory; }
			set
			{ mMainCategory = value; }
		}

		/// <summary>
		/// Минимальный масштаб для отображения.
		/// </summary>
		public int MinZoom
		{
			// -1 by default, so a category built in code shows at every zoom until MinZoom is set.
			get { return mMinZoom; }
			set { mMinZoom = value; }
		}

		/// <summary>
		/// Список объектов.
		/// </summary>
		public List<POI> POIList
		{
			// The list is exposed directly; Open adds points through it and GetPOIList filters it.
			get
			{ return mPOI; }
		}

		/// <summary>
		/// Список под-категорий.
		/// </summary>
		public List<POICategory> Categories
		{
			// Only one level of nesting is read and written by ExternPoiDS; deeper entries added
			// here are not saved.
			get
			{ return mCategories; }
		}
	}
}

using System;
using System.Collections.Generic;
using ElteRo;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Torlafen.POI
{
	/// <summary>
	/// Класс работы с БД POI.
	/// </summary>
	public class ExternPoiDS
	{
		/// <summary>
		/// Корневые категории.
		/// </summary>
		private List<POICategory> mCategories;

		/// <summary>
		/// Последний использованный ID категории.
		/// </summary>
		private int mLastID;

		/// <summary>
		/// Коструктор класса.
		/// </summary>
		public ExternPoiDS()
		{
			//создаём корневые категории
			mCategories = new List<POICategory>();
		}

		/// <summary>
		/// Категории POI.
		/// </summary>
		public List<POICategory> Categories
		{
			// The list is returned by reference, so callers that add or remove categories change
			// what Save writes.
			get
			{ return mCategories; }
		}

		/// <summary>
		/// Получить массив объектов в границах карт и слегка за их пределами.
		/// </summary>
		/// <param name="lat1">Северная граница.</param>
		/// <param name="lon1">Западная граница.</param>
		/// <param name="lat2">Южная граница.</param>
		/// <param name="lon2">Восточная граница.</param>
		/// <param name="zoom">Масштаб.</param>
		/// <param name="categories">Список категорий объектов.</param>
		/// <returns>Массив POI.</returns>
		public List<POI> GetPOIList(double lat1, double lon1, double lat2, double lon2, int zoom, List<POICategory> categories)
		{
			//список для результата
			List<POI> list = new List<POI>();

			// Only the categories passed in are searched, and each one only checks its own
			// POIList; subcategories of a passed category are not visited.
			foreach (POICategory cat in categories)
			{
				// Each category applies its own MinZoom and bounding box, so the result can be
				// empty even when categories is not.
				list.AddRange(cat.GetPOIList(lat1, lon1, lat2, lon2, zoom));
			}

			//возвращаем список
			return list;
		}

		/// <summary>
		/// Загрузка БД POI из файла.
		/// </summary>
		/// <param name="fileName">Путь к файлу.</param>
		/// <returns>result</returns>
		public bool Open(string fileName)
		{
			//если файла не существует
			if (!File.Exists(fileName))
			{ return false; }

			//создаем класс работы с XML файлом
			XMLDocSupport doc = new XMLDocSupport("POI");

			//если не смогли загрузить файл
			if (!doc.LoadFromFile(fileName))
			{ return false; }

			//получаем список категорий верхнего уровня
			XmlNodeList categoryList = doc.SelectNodes("/Categories/Item");

			//если не смогли получить список
			if (categoryList == null)
			{ return false; }

			// Tracks the highest ID seen across both levels so GetUniqueID continues after it.
			int lastID = 0;

			//перебираем категории верхнего уровня
			foreach (XmlNode catNode in categoryList)
			{
				//создаём категорию
				POICategory poiCategory = new POICategory();

				//если нет атрибутов
                                if (catNode.Attributes.Count == 0)
				{ return false; }

				// Top-level categories are always flagged main; their subcategories are flagged
				// not main below.
				poiCategory.MainCategory = true;

				//label
				poiCategory.ID = Convert.ToInt32(catNode.Attributes["id"].Value);
				// A missing id or name attribute throws here rather than returning false, since
				// the indexer yields null.
				poiCategory.Name = catNode.Attributes["name"].Value;

				//loadIcon
				XmlNode iconNode = catNode.SelectSingleNode("Icon");
				// A category without an Icon element aborts the whole load, leaving mCategories
				// partly filled with earlier categories.
				if (iconNode == null)
				{ return false; }

				XmlNode iconFileName = iconNode.SelectSingleNode("FileName");
				if (iconFileName == null)
				{ return false; }

				// IconFile is kept only so Save can write it back; the image itself comes from the
				// base64 Data element.
				poiCategory.IconFile = iconFileName.InnerText;

				XmlNode iconData = iconNode.SelectSingleNode("Data");
				if (iconData == null)
				{ return false; }

				// An empty Data element gives a null icon, matching SaveIcon, which writes an
				// empty string for a null image.
				poiCategory.Icon = LoadIcon(iconData.InnerText);

				XmlNode minZoom = catNode.SelectSingleNode("MinZoom");
				// A missing MinZoom defaults to 1, so such a category shows from zoom 1 upward.
				if (minZoom != null)
				{ poiCategory.MinZoom = Convert.ToInt32(minZoom.InnerText); }
				else
				{ poiCategory.MinZoom = 1; }

				//получаем список subcategory
				XmlNodeList subCategoryList = catNode.SelectNodes("Categories/Item");
				// SelectNodes returns an empty list rather than null for no matches, so this skip
				// only guards the null case.
				if (subCategoryList == null)
				{ continue; }

				//перебираем категории нижнего уровня
				foreach (XmlNode subCatNode in subCategoryList)
				{
					//создаём категорию
					POICategory poiSubCategory = new POICategory();

					// Subcategories have no MinZoom element of their own; they inherit the
					// parent's value, and Save never writes one for them.
					poiSubCategory.MinZoom = poiCategory.MinZoom;
					poiSubCategory.MainCategory = false;

					//label
					poiSubCategory.ID = Convert.ToInt32(subCatNode.Attributes["id"].Value);
					poiSubCategory.Name = subCatNode.Attributes["name"].Value;

					//loadIcon
					XmlNode iconSubNode = subCatNode.SelectSingleNode("Icon");
					if (iconSubNode == null)
					{ return false; }

					XmlNode iconSubFileName = iconSubNode.SelectSingleNode("FileName");
					if (iconSubFileName == null)
					{ return false; }

					poiSubCategory.IconFile = iconSubFileName.InnerText;

					XmlNode iconSubData = iconSubNode.SelectSingleNode("Data");
					if (iconSubData == null)
					{ return false; }

					poiSubCategory.Icon = LoadIcon(iconSubData.InnerText);

					//poi file
					XmlNode poiFileNode = subCatNode.SelectSingleNode("PoiFile");
					if (poiFileNode == null)
					{ return false; }

					// PoiFile is required for a subcategory even though only its text is stored.
					poiSubCategory.POIFile = poiFileNode.InnerText;

					//объекты
					XmlNodeList poiList = subCatNode.SelectNodes("Objects/Object");
					if (poiList == null)
					{ continue; }

					//перебираем объекты
					foreach (XmlNode poiNode in poiList)
					{
						//если нет атрибутов
                                                if (poiNode.Attributes.Count == 0)
						{ continue; }

						// Objects without any attributes are skipped silently, unlike categories,
						// which abort the load.
						POI poi = new POI();

						//label
						poi.Icon = poiSubCategory.Icon;
						// Each point shares the subcategory's Image instance rather than getting
						// its own copy.
						poi.Name = poiNode.Attributes["name"].Value;
						poi.Descritpion = poiNode.Attributes["desc"].Value;

						XmlNode lonNode = poiNode.SelectSingleNode("Coordinates/Lon");
						if (lonNode == null)
						{ return false; }

						XmlNode latNode = poiNode.SelectSingleNode("Coordinates/Lat");
						if (latNode == null)
						{ return false; }

						// An unparsable coordinate becomes 361, which is outside any valid
						// latitude or longitude and so never falls inside a real query box.
						poi.Latitude = GetDouble(latNode.InnerText);
						poi.Longitude = GetDouble(lonNode.InnerText);
						
						//добавляем объект в подразделение
						poiSubCategory.POIList.Add(poi);
					}

					//получаем id
					if (poiSubCategory.ID > lastID)
					{ lastID = poiSubCategory.ID; }

					//добавляем подразделение в раздел
					poiCategory.Categories.Add(poiSubCategory);
				}

				//получаем id
				if (poiCategory.ID > lastID)
				{ lastID = poiCategory.ID; }

				//добавляем раздел
				mCategories.Add(poiCategory);
			}

			// Set only after a complete load, so a failed Open leaves mLastID unchanged.
			mLastID = lastID;

			//возвращаем положительный результат
			return true;
		}

		/// <summary>
		/// Сохранение БД POI в файл.
		/// </summary>
		/// <param name="fileName">Путь к файлу.</param>
		/// <returns>result</returns>
		public bool Save(string fileName)
		{
			// Any exception while building or writing the file is swallowed and reported only as
			// false.
			bool result = true;
			try
			{
				//загрузка
				XMLDocSupport doc = new XMLDocSupport("POI");
				// The document is rebuilt from scratch, so everything in the target file is
				// replaced by the in-memory categories.
				doc.InitDocument();

				//корень категории
				XmlNode rootCategoriesNode = doc.CreateNode("/Categories");

				//цикл по категориям верхнего уровня
				foreach (POICategory poiCategory in mCategories)
				{
					//нода категории
					XmlNode itemNode = doc.CreateNode(rootCategoriesNode, XmlNodeType.Element, "Item");
					// ID is written with the current culture, which for an int has no separators
					// to differ.
					doc.CreateAttribute(itemNode, "id", poiCategory.ID.ToString());
					doc.CreateAttribute(itemNode, "name", poiCategory.Name);

					//иконка
					XmlNode iconNode = doc.CreateNode(itemNode, XmlNodeType.Element, "Icon");
					doc.CreateNode(iconNode, XmlNodeType.Element, "FileName", poiCategory.IconFile);
					// Icons are written as base64 PNG regardless of their source format, so a
					// reload gets a PNG-decoded Bitmap.
					doc.CreateNode(iconNode, XmlNodeType.Element, "Data", SaveIcon(poiCategory.Icon));

					//минимальный масштаб
					doc.CreateNode(itemNode, XmlNodeType.Element, "MinZoom", poiCategory.MinZoom.ToString());

					//нода под-категорий
					XmlNode catNode = doc.CreateNode(itemNode, XmlNodeType.Element, "Categories");

					//цикл по под-категориям
					foreach (POICategory poiSubCategory in poiCategory.Categories)
					{
						//нода под-категории
						XmlNode subItemNode = doc.CreateNode(catNode, XmlNodeType.Element, "Item");
						doc.CreateAttribute(subItemNode, "id", poiSubCategory.ID.ToString());
						doc.CreateAttribute(subItemNode, "name", poiSubCategory.Name);

						//иконка
						XmlNode subIconNode = doc.CreateNode(subItemNode, XmlNodeType.Element, "Icon");
						doc.CreateNode(subIconNode, XmlNodeType.Element, "FileName", poiSubCategory.IconFile);
						doc.CreateNode(subIconNode, XmlNodeType.Element, "Data", SaveIcon(poiSubCategory.Icon));

						//название файла
						doc.CreateNode(subItemNode, XmlNodeType.Element, "PoiFile", poiSubCategory.POIFile);

						//нода объекта
						XmlNode objectsNode = doc.CreateNode(subItemNode, XmlNodeType.Element, "Objects");

						//цикл по объектам
						foreach (POI poi in poiSubCategory.POIList)
						{
							//нода объекта
							XmlNode objectNode = doc.CreateNode(objectsNode, XmlNodeType.Element, "Object");
							doc.CreateAttribute(objectNode, "name", poi.Name);
							doc.CreateAttribute(objectNode, "desc", poi.Descritpion);

							//нода кординат
							XmlNode coordNode = doc.CreateNode(objectNode, XmlNodeType.Element, "Coordinates");

							//долгота
							doc.CreateNode(coordNode, XmlNodeType.Element, "Lon", poi.Longitude.ToString("F6"));

							//широта
							doc.CreateNode(coordNode, XmlNodeType.Element, "Lat", poi.Latitude.ToString("F6"));
						}
					}
				}

				//сохраняем
				doc.SaveToFile(fileName);
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Получить уникальный ID.
		/// </summary>
		/// <returns>ID.</returns>
		public int GetUniqueID()
		{ return ++mLastID; }

		/// <summary>
		/// Сохранить иконку в XML.
		/// </summary>
		/// <param name="image">Иконка.</param>
		/// <returns>Иконка в формате base64.</returns>
		private string SaveIcon(Image image)
		{
			// A null icon is stored as an empty Data element so the Icon/Data structure that Open
			// requires is still present.
			if (image == null)
			{ return ""; }

			using (MemoryStream ms = new MemoryStream())
			{
				// The stream is disposed after ToArray, so the returned string does not depend on
				// it.
				image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		/// <summary>
		/// Загрузить иконку из XML.
		/// </summary>
		/// <param name="data">Данные.</param>
		/// <returns>Иконка.</returns>
		private Image LoadIcon(string data)
		{
			// Empty or missing data means no icon; invalid base64 throws instead of returning
			// null.
			if (string.IsNullOrEmpty(data))
			{ return null; }

			// The MemoryStream is left open because GDI+ requires the source stream to stay alive
			// for the lifetime of the Bitmap.
			return new Bitmap(new MemoryStream(Convert.FromBase64String(data)));
		}

		/// <summary>
		/// Преобразование из допустимого в XML
		/// разделителя целой и дробной часит в
		/// строковое представление чисел с учетом
		/// региональных установок ОС.
		/// </summary>
		/// <param name="text">Текст с допустимым
		/// в XML разделителем.</param>
		/// <returns>Текст с разделителем,
		/// использующимся в ОС.</returns>
		private string Sep2Local(string text)
		{
			//получаем разделитель текущей культуры
			string sep = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

			//заменяем .(поумолчанию, точка - разделитель XML) на разделитель культуры
			return text.Replace(",", sep).Replace(".", sep);
		}

		/// <summary>
		/// Конвертация строки в число.
		/// </summary>
		/// <param name="val">Строка.</param>
		/// <returns>Результат.</returns>
		private double GetDouble(string val)
		{
			//заменяем возможные запятые
			val = val.Replace(',', '.');

			// Commas were already turned into points, so parsing with en-US accepts either
			// separator in the XML.
			double result;
			// NumberStyles.Any also accepts thousands separators and currency symbols, so
			// "1.234.5" style input fails rather than misparsing.
			if (double.TryParse(val, NumberStyles.Any, CultureInfo.CreateSpecificCulture("en-US"), out result))
			{ return result; }
			else
			{ return 361; }
		}
	}
}

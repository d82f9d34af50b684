using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Torlafen.ExternMap
{
	/// <summary>
	/// Класс подключения цифровых карт.
	/// </summary>
	public class ExternMapDS
	{
		//регион карты
		private Rectangle mRegion;

		//массив слоев
		private List<MapDigLayer> mLayers = new List<MapDigLayer>();

		//объекты
		Dictionary<int, Dictionary<int, List<MapDigObject>>> mObjects = new Dictionary<int, Dictionary<int, List<MapDigObject>>>();

		//файл с картой
		private string mMapFile = "";

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public ExternMapDS()
		{
		}

		/// <summary>
		/// Инициализация.
		/// </summary>
		/// <param name="mapFile">Путь к файлу с цифровой картой.</param>
		/// <returns>result</returns>
		public bool Init(string mapFile)
		{
			//если файла не существует
			if (!File.Exists(mapFile))
			{ return false; }

			// Held outside the try so finally can close it when any load step throws or returns
			// false.
			FileStream fs = null;

			try
			{
				//открываем файл
				fs = new FileStream(mapFile, FileMode.Open, FileAccess.Read);

				//инициализация ридера
				BinaryReader dr = new BinaryReader(fs);

				//загружаем слои
				if (!LoadLayers(dr))
				{ return false; }

				//загружаем регион
				if (!LoadRegion(dr))
				{ return false; }

				//загружаем объекты
				if (!LoadObjects(dr))
				{ return false; }

				// Closing the reader also closes fs; fs is then nulled so finally does not close
				// it a second time.
				dr.Close();
				fs.Close();
				fs = null;
			}
			finally
			{
				// On a false return or an exception the stream is closed here, and mMapFile keeps
				// its old value; layers and objects already read stay in the lists.
				if (fs != null)
				{ fs.Close(); }
			}

			//сохраняем имя файла карты
			mMapFile = mapFile;

			//возвращаем положительный результат
			return true;
		}

		/// <summary>
		/// Получить объекты для отрисовки.
		/// </summary>
		/// <param name="zoom">Масштаб.</param>
		/// <param name="rect">Прямоугольник.</param>
		/// <returns>Массив объектов.</returns>
		public List<MapDigObject> Get(int zoom, RectangleD rect)
		{
			//если нет объектов для данного масштаба
			if (!mObjects.ContainsKey(zoom))
			{ return new List<MapDigObject>(); }

			// rect is not used; every object for the zoom is returned whatever its position.
			List<MapDigObject> list = new List<MapDigObject>();

			// Inner lists are grouped by RegionID; merging them all ignores regions.
			foreach (List<MapDigObject> sublist in mObjects[zoom].Values)
			{
				list.AddRange(sublist);
			}

			return list;
		}

		/// <summary>
		/// Получить объекты для отрисовки.
		/// </summary>
		/// <param name="zoom">Масштаб.</param>
		/// <param name="rect">Прямоугольник.</param>
		/// <param name="layers">Список слоев для отображения.</param>
		/// <returns>Массив объектов.</returns>
		public List<MapDigObject> Get(int zoom, RectangleD rect, List<MapDigLayer> layers)
		{
			//список для результата
			List<MapDigObject> result = new List<MapDigObject>();

			//цикл по списку объектов
			foreach (MapDigObject ob in Get(zoom, rect))
			{
				//ищем есть ли слой объекта в списке слоев
				bool found = false;
				// Layers are matched by ID only, so a layer copy with the same ID selects the same
				// objects.
				foreach (MapDigLayer ly in layers)
				{
					if (ob.LayerID == ly.ID)
					{
						found = true;
						break;
					}
				}

				//если есть - добавляем объект
				if (found)
				{ result.Add(ob); }
			}

			return result;
		}

		/// <summary>
		/// Загрузить слои.
		/// </summary>
		/// <param name="sr">Reader.</param>
		/// <returns>result.</returns>
		private bool LoadLayers(BinaryReader sr)
		{
			// The file order is fixed: layers, then region, then objects; it must match
			// SaveToFile.
			int count = sr.ReadInt32();

			for (int i = 0; i < count; ++i)
			{
				MapDigLayer layer = new MapDigLayer();
				layer.ID = sr.ReadInt32();
				// ReadString reads the length-prefixed form written by BinaryWriter.Write(string).
				layer.Name = sr.ReadString();

				mLayers.Add(layer);
			}

			return true;
		}

		/// <summary>
		/// Загрузить регион объектов.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <returns>result.</returns>
		private bool LoadRegion(BinaryReader dr)
		{
			// Region values are coordinates scaled by 1e6 as integers, as used by Regionalize and
			// MapRegion.
			mRegion.X = dr.ReadInt32();
			mRegion.Y = dr.ReadInt32();
			mRegion.Width = dr.ReadInt32();
			mRegion.Height = dr.ReadInt32();

			return true;
		}

		/// <summary>
		/// Загрузить объекты.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <returns>result.</returns>
		private bool LoadObjects(BinaryReader dr)
		{
			int count = dr.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				//base
				MapDigObject ob = new MapDigObject();
				// LoadObject rejects unknown types, so the switch below always has a matching
				// case.
				if (!LoadObject(dr, ref ob))
				{ return false; }

				switch (ob.Type)
				{
					case MapDigObjectTypes.Line:
						ob = LoadLineObject(dr, ob);
						break;
					case MapDigObjectTypes.Elipse:
						ob = LoadEllipseObject(dr, ob);
						break;
					case MapDigObjectTypes.Polyline:
						ob = LoadPolylineObject(dr, ob);
						break;
					case MapDigObjectTypes.Arc:
						ob = LoadArcObject(dr, ob);
						break;
					case MapDigObjectTypes.Text:
						ob = LoadTextObject(dr, ob);
						break;
				}
				// Kept as a guard; the shown typed loaders never return null.
				if (ob == null)
				{ return false; }

				// An object is stored under every zoom from its own Zoom up to 18, so a Zoom above
				// 18 leaves it out of every list.
				for (int zoom = ob.Zoom; zoom <= 18; ++zoom)
				{
					// The same object instance is shared across all these zoom lists.
					Dictionary<int, List<MapDigObject>> zlist = null;
					if (!mObjects.ContainsKey(zoom))
					{
						zlist = new Dictionary<int, List<MapDigObject>>();
						mObjects.Add(zoom, zlist);
					}
					else
					{ zlist = mObjects[zoom]; }

					//если не содержит регионного id
					if (!zlist.ContainsKey(ob.RegionID))
					{ zlist.Add(ob.RegionID, new List<MapDigObject>()); }

					//сохраняем объект
					zlist[ob.RegionID].Add(ob);
				}
			}

			return true;
		}

		/// <summary>
		/// Загрузить объект Arc.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>Объект.</returns>
		private MapDigObject LoadArcObject(BinaryReader dr, MapDigObject ob)
		{
			// The typed constructor copies the base fields read so far and sets Type itself.
			ArcDigObject objArc = new ArcDigObject(ob);

			objArc.Width = dr.ReadInt32();
			objArc.StartAngle = dr.ReadDouble();
			objArc.SweepAngle = dr.ReadDouble();

			return objArc;
		}

		/// <summary>
		/// Загрузить объект Line.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>Объект.</returns>
		private MapDigObject LoadLineObject(BinaryReader dr, MapDigObject ob)
		{
			LineDigObject objLine = new LineDigObject(ob);

			objLine.Width = dr.ReadInt32();
			// Start and Stop are set through their existing PointD instances, which the
			// constructor created.
			objLine.Start.X = dr.ReadDouble();
			objLine.Start.Y = dr.ReadDouble();
			objLine.Stop.X = dr.ReadDouble();
			objLine.Stop.Y = dr.ReadDouble();

			return objLine;
		}

		/// <summary>
		/// Загрузить объект Ellipse.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>Объект.</returns>
		private MapDigObject LoadEllipseObject(BinaryReader dr, MapDigObject ob)
		{
			EllipseDigObject objEllipse = new EllipseDigObject(ob);

			// An ellipse stores only its width; its shape comes from the base Rect.
			objEllipse.Width = dr.ReadInt32();

			return objEllipse;
		}

		/// <summary>
		/// Загрузить объект Polyline.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>Объект.</returns>
		private MapDigObject LoadPolylineObject(BinaryReader dr, MapDigObject ob)
		{
			PolyLineDigObject objLine = new PolyLineDigObject(ob);

			objLine.Width = dr.ReadInt32();

			// A negative count reads no points; a corrupt large count throws at end of stream.
			int count = dr.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				PointD point = new PointD();
				point.X = dr.ReadDouble();
				point.Y = dr.ReadDouble();

				objLine.Points.Add(point);
			}

			return objLine;
		}

		/// <summary>
		/// Загрузить объект Text.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>Объект.</returns>
		private MapDigObject LoadTextObject(BinaryReader dr, MapDigObject ob)
		{
			TextDigObject objtxt = new TextDigObject(ob);

			// Text has no width field; it follows the base fields directly.
			objtxt.Text = dr.ReadString();

			return objtxt;
		}

		/// <summary>
		/// Загрузить базовый объект.
		/// </summary>
		/// <param name="dr">Reader.</param>
		/// <param name="ob">Объект.</param>
		/// <returns>result.</returns>
		private bool LoadObject(BinaryReader dr, ref MapDigObject ob)
		{
			// The cast accepts any int, so the range check below rejects values outside
			// Unknown..Text.
			ob.Type = (MapDigObjectTypes)dr.ReadInt32();
			if ((ob.Type == MapDigObjectTypes.Unknown) || (ob.Type > MapDigObjectTypes.Text))
			{ return false; }

			ob.ID = dr.ReadInt64();
			ob.LayerID = dr.ReadInt32();
			// The base record is type, ID, layer, zoom (one byte), ARGB, four doubles of Rect,
			// RegionID, dash style; SaveBaseObject writes the same order.
			ob.Zoom = (byte)dr.ReadByte();
			ob.Color = Color.FromArgb(dr.ReadInt32());

			RectangleD rect = new RectangleD();
			rect.LeftUperCorner.X = dr.ReadDouble();
			rect.LeftUperCorner.Y = dr.ReadDouble();
			rect.RightDownCorner.X = dr.ReadDouble();
			rect.RightDownCorner.Y = dr.ReadDouble();

			ob.RegionID = dr.ReadInt32();
			// The dash style is cast without a range check.
			ob.LineType = (DashStyle)dr.ReadInt32();
			ob.Rect = rect;

			return true;
		}

		//интерфейс работы с файлом карты
		#region save to file

		/// <summary>
		/// Сохранить цифровую карту в файл.
		/// </summary>
		/// <param name="fileName">Файл.</param>
		/// <param name="lrs">Слои.</param>
		/// <param name="region">Зона карты.</param>
		/// <param name="objs">Объекты.</param>
		static public void SaveToFile(string fileName, Dictionary<int, MapDigLayer> lrs, Rectangle region, Dictionary<long, MapDigObject> objs)
		{
			// Kept outside the try so finally closes it if any write throws.
			FileStream fs = null;

			try
			{
				//открываем файл
				fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);

				//инициализация записи
				BinaryWriter wr = new BinaryWriter(fs);

				//нарезаем объекты
				Regionalize(region, objs);

				//записываем слои
				WriteLayers(lrs, wr);

				//записываем регион
				WriteRegion(region, wr);

				//записываем объекты
				WriteObjects(objs, wr);

				// Closing the writer flushes it and closes fs; nulling fs stops finally closing it
				// again.
				wr.Close();
				wr = null;
				fs.Close();
				fs = null;
			}
			finally
			{
				if (fs != null)
				{ fs.Close(); }
			}
		}

		/// <summary>
		/// Нарезка на регионы.
		/// </summary>
		/// <param name="region">Регион.</param>
		/// <param name="objs">Объекты.</param>
		static private void Regionalize(Rectangle region, Dictionary<long, MapDigObject> objs)
		{
			// The region is split into a 4x4 grid of cells; +1 keeps the step above zero, e.g.
			// Width 10 gives a step of 3.
			int stepXf = region.Width / 4 + 1;
			int stepYf = region.Height / 4 + 1;

			//цикл по объектам
			foreach (MapDigObject ob in objs.Values)
			{
				//получаем координаты
				int xleftf = (int)(ob.Rect.LeftUperCorner.X * 1e6);
				// Coordinates are scaled by 1e6 to match the integer region; values beyond about
				// 2147 degrees overflow int.
				int yleftf = (int)(ob.Rect.LeftUperCorner.Y * 1e6);
				int xrightf = (int)(ob.Rect.RightDownCorner.X * 1e6);
				int yrightf = (int)(ob.Rect.RightDownCorner.Y * 1e6);

				//цикл по октантам
				int offset = 4;
				// Square 1 tests the 4x4 grid, square 2 the coarser 2x2 grid with doubled steps.
				for (int square = 1; square <= 2; ++square)
				{
					//получаем номер октанта
					int squareMinId = (region.Y - yleftf) / (stepYf * square) * (4 / square) + 1 + (xleftf - region.X) / (stepXf * square);
					// Uses the opposite corner; equal ids mean the whole bounding box lies in one
					// cell.
					int squareMaxId = (region.Y - yrightf) / (stepYf * square) * (4 / square) + 1 + (xrightf - region.X) / (stepXf * square);

					//если они равны - то объект принадлежит данному октанту
					if (squareMinId == squareMaxId)
					{
						// 4x4 cells get ids 5 to 20, 2x2 cells get ids 1 to 4 after offset drops
						// to 0.
						ob.RegionID = offset + squareMinId;
						break;
					}
					// An object fitting no cell in either grid keeps the RegionID it already had.
					offset -= 4;
				}
			}
		}

		/// <summary>
		/// Записать информацию о регионе.
		/// </summary>
		/// <param name="region">Регион.</param>
		/// <param name="wr">Буффер.</param>
		static private void WriteRegion(Rectangle region, BinaryWriter wr)
		{
			// Written in the order LoadRegion reads it: X, Y, Width, Height.
			wr.Write(region.X);
			wr.Write(region.Y);
			wr.Write(region.Width);
			wr.Write(region.Height);
		}

		/// <summary>
		/// Записать объекты.
		/// </summary>
		/// <param name="objs">Объекты.</param>
		/// <param name="wr">Буффер.</param>
		static private void WriteObjects(Dictionary<long, MapDigObject> objs, BinaryWriter wr)
		{
			//записываем кол-во объектов
			wr.Write(objs.Count);

			//цикл по объектам
			foreach (MapDigObject ob in objs.Values)
			{
				//base
				SaveBaseObject(ob, wr);

				// The cast must match Type; an object whose Type is set but is a plain
				// MapDigObject throws here.
				switch (ob.Type)
				{
					case MapDigObjectTypes.Line:
						SaveLineObject((LineDigObject)ob, wr);
						break;
					case MapDigObjectTypes.Elipse:
						SaveEllipseObject((EllipseDigObject)ob, wr);
						break;
					case MapDigObjectTypes.Polyline:
						SavePolilyneObject((PolyLineDigObject)ob, wr);
						break;
					case MapDigObjectTypes.Arc:
						SaveArcObject((ArcDigObject)ob, wr);
						break;
					case MapDigObjectTypes.Text:
						SaveTextObject((TextDigObject)ob, wr);
						break;
				}
			}
		}

		/// <summary>
		/// Записать объект Arc.
		/// </summary>
		/// <param name="arc">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SaveArcObject(ArcDigObject arc, BinaryWriter wr)
		{
			// Field order must match LoadArcObject: width, start angle, sweep angle.
			wr.Write(arc.Width);
			wr.Write(arc.StartAngle);
			wr.Write(arc.SweepAngle);
		}

		/// <summary>
		/// Записать объект Ellipse.
		/// </summary>
		/// <param name="ell">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SaveEllipseObject(EllipseDigObject ell, BinaryWriter wr)
		{
			wr.Write(ell.Width);
		}

		/// <summary>
		/// Записать объект Text.
		/// </summary>
		/// <param name="txt">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SaveTextObject(TextDigObject txt, BinaryWriter wr)
		{
			// Length-prefixed string, read back by BinaryReader.ReadString.
			wr.Write(txt.Text);
		}

		/// <summary>
		/// Записать объект Polyline.
		/// </summary>
		/// <param name="pl">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SavePolilyneObject(PolyLineDigObject pl, BinaryWriter wr)
		{
			wr.Write(pl.Width);
			// The count precedes the points so LoadPolylineObject knows how many pairs to read.
			wr.Write(pl.Points.Count);
			foreach (PointD point in pl.Points)
			{
				wr.Write(point.X);
				wr.Write(point.Y);
			}
		}

		/// <summary>
		/// Записать объект Line.
		/// </summary>
		/// <param name="line">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SaveLineObject(LineDigObject line, BinaryWriter wr)
		{
			// Same order as LoadLineObject: width, start X, start Y, stop X, stop Y.
			wr.Write(line.Width);
			wr.Write(line.Start.X);
			wr.Write(line.Start.Y);
			wr.Write(line.Stop.X);
			wr.Write(line.Stop.Y);
		}

		/// <summary>
		/// Записать базовый объект.
		/// </summary>
		/// <param name="ob">Объект.</param>
		/// <param name="wr">Буффер.</param>
		static private void SaveBaseObject(MapDigObject ob, BinaryWriter wr)
		{
			wr.Write((int)ob.Type);
			wr.Write(ob.ID);
			wr.Write(ob.LayerID);
			// Zoom is a byte, so this writes one byte, matching ReadByte on load.
			wr.Write(ob.Zoom);
			wr.Write(ob.Color.ToArgb());

			wr.Write(ob.Rect.LeftUperCorner.X);
			wr.Write(ob.Rect.LeftUperCorner.Y);
			wr.Write(ob.Rect.RightDownCorner.X);
			wr.Write(ob.Rect.RightDownCorner.Y);

			// RegionID is written after Regionalize has assigned it.
			wr.Write(ob.RegionID);
			wr.Write((int)ob.LineType);
		}

		/// <summary>
		/// Записать слои.
		/// </summary>
		/// <param name="lrs">Слои.</param>
		/// <param name="wr">Буффер.</param>
		static private void WriteLayers(Dictionary<int, MapDigLayer> lrs, BinaryWriter wr)
		{
			// Layers are written in dictionary enumeration order; load keeps that order in
			// mLayers.
			wr.Write(lrs.Count);

			foreach (MapDigLayer layer in lrs.Values)
			{
				wr.Write(layer.ID);
				wr.Write(layer.Name);
			}
		}

		#endregion //save to file

		/// <summary>
		/// Слои.
		/// </summary>
		public List<MapDigLayer> Layers
		{
			// Filled by Init; repeated Init calls append to the same list.
			get { return mLayers; }
		}

		/// <summary>
		/// Файл с картой.
		/// </summary>
		public string MapFile
		{
			// Empty until an Init call succeeds.
			get { return mMapFile; }
		}

		/// <summary>
		/// Регион карты.
		/// </summary>
		public RectangleD MapRegion
		{
			// A new RectangleD is built on each call, so changes to it do not affect mRegion.
			get
			{
				RectangleD rect = new RectangleD();
				// Divides by 1e6 to undo the integer scaling, e.g. 37617300 gives 37.6173.
				rect.LeftUperCorner.X = mRegion.X / 1e6;
				rect.LeftUperCorner.Y = mRegion.Y / 1e6;
				rect.RightDownCorner.X = (mRegion.X + mRegion.Width) / 1e6;
				// Height is subtracted because Y decreases southward in this region.
				rect.RightDownCorner.Y = (mRegion.Y - mRegion.Height) / 1e6;

				return rect;
			}
		}
	}
}

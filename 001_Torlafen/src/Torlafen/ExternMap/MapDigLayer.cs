namespace Torlafen.ExternMap
{
	/// <summary>
	/// Класс, описывающий слой цифровой карты.
	/// </summary>
	public class MapDigLayer
	{
		//имя
		string mName = "";
		//id
		private int mID = -1;

		//видимый
		private bool mVisible = true;

		//имя файла
		private string mSrcName = "";

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public MapDigLayer()
		{
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="obj">Объект.</param>
		public MapDigLayer(MapDigLayer obj)
		{
			// Copies every field, including SrcName, which the binary format does not store.
			mName = obj.Name;
			mID = obj.ID;
			// Visible is not saved, so loaded layers always start visible.
			mVisible = obj.Visible;
			mSrcName = obj.SrcName;
		}

		/// <summary>
		/// Имя слоя.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// Id слоя.
		/// </summary>
		public int ID
		{
			get { return mID; }
			// -1 until set; ExternMapDS.Get matches objects to layers by this value.
			set { mID = value; }
		}

		/// <summary>
		/// Видимый?
		/// </summary>
		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}
		
		/// <summary>
		/// Имя файла с цифровой картой.
		/// </summary>
		public string SrcName
		{
			// Kept only in memory; WriteLayers writes only ID and Name.
			get { return mSrcName; }
			set { mSrcName = value; }
		}
	}
}

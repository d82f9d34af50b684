using System;

namespace Torlafen.ExternMap
{
	/// <summary>
    /// Класс, описывающий объект надписи на цифровой карте.
	/// </summary>
	public class TextDigObject : MapDigObject
	{
		//текст
		private string mText = "";

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public TextDigObject()
		{
			// Type is fixed here so WriteObjects casts to TextDigObject.
			Type = MapDigObjectTypes.Text;
		}

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="ob">Объект.</param>
		public TextDigObject(MapDigObject ob)
			: base(ob)
		{
			// The text is read after the base record, with no width field.
			Type = MapDigObjectTypes.Text;
		}

		/// <summary>
		/// Текст.
		/// </summary>
		public string Text
		{
			// Empty by default; BinaryWriter.Write(string) throws on null.
			get { return mText; }
			set { mText = value; }
		}
	}
}

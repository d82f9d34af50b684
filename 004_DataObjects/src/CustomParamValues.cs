using ElteRo;
using System;
using System.Collections.Generic;
using System.IO;

namespace DataObjects
{
	/// <summary>
	/// Wartości danego parametru niestandardowego w pozycji/zdarzeniu
	/// </summary>
	public class ValuesOfParam : ISerialize
	{
		/// <summary>
		/// Typ parametru
		/// </summary>
		public enum TypeOfParam : byte
		{
			/// <summary>
			/// Nieznany
			/// </summary>
			Unknown = 0,
			/// <summary>
			/// Liczby całkowite
			/// </summary>
			IntValue = 1,
			/// <summary>
			/// Liczby całkowite 8 bajtów
			/// </summary>
			LongValue = 2,
			/// <summary>
			/// Wartości GPS
			/// </summary>
			LocationValue = 3,
			/// <summary>
			/// Wartości binarne
			/// </summary>
			Binary = 4,
			/// <summary>
			/// Wartości RFID
			/// </summary>
			RFID = 5,
			/// <summary>
			/// Liby całkowite 2 bajty
			/// </summary>
			ShortValue = 6
		}
		/// <summary>
		/// Typ parametru
		/// </summary>
		public TypeOfParam Type;
		/// <summary>
		/// Identyfikator parametru podstawowego (zrodłowego)
		/// </summary>
		public int IDParam = 0;
		/// <summary>
		/// Podstawowa wersja kontenera dla danych parametru
		/// </summary>
		/// <param name="type">Typ porametru</param>
		protected ValuesOfParam(TypeOfParam type)
		{
			Type = type;
		}
		/// <summary>
		/// Podstawowa wersja kontenera dla danych parametru
		/// </summary>
		/// <param name="type">Typ porametru</param>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		protected ValuesOfParam(TypeOfParam type, int idParam)
		{
			Type = type;
			IDParam = idParam;
		}
		/// <summary>
		/// Tworzy kopię zawierającą same dane bez wartości ale z tym samym typem
		/// możę to być używane do łączenia kilku w jeden obiekt z wartościami
		/// </summary>
		/// <returns>Nowy istancja zawierająca tylko typ bez wartości</returns>
		public virtual ValuesOfParam Clone() { throw new NotSupportedException(); }
		/// <summary>
		/// Dodaje wartości z podanego obiektu do tego 
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public virtual void AddData(ValuesOfParam newData) { throw new NotSupportedException(); }
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public virtual void Serialize(BinaryWriter bw)
		{
			// Every subclass record starts with this header: 1 byte for Type, then 4 bytes for
			// IDParam, 5 bytes in all before the subclass data.
			bw.Write((byte)Type);
			bw.Write(IDParam);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public virtual void Deserialize(BinaryReader br)
		{
			// Overwrites the type set by the constructor with the stored byte. Subclasses call
			// this first, so the header is always read before their own fields.
			Type = (TypeOfParam)br.ReadByte();
			IDParam = br.ReadInt32();
		}
	}
	/// <summary>
	/// Wartości danego parametru całkowitego (int)
	/// </summary>
	public class IntValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Wartości parametru
		/// </summary>
		public List<int> Values = new List<int>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public IntValuesOfParam() : base(TypeOfParam.IntValue) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public IntValuesOfParam(int idParam) : base(TypeOfParam.IntValue, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			// Throws InvalidCastException when newData is another subclass. The IDParam of newData
			// is ignored, and values are appended as they are, duplicates included.
			IntValuesOfParam ip = (IntValuesOfParam)newData;
			Values.AddRange(ip.Values);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			// The copy carries IDParam and every value in a new list, so later changes to either
			// list do not affect the other.
			IntValuesOfParam newObj = new IntValuesOfParam();
			newObj.IDParam = IDParam;
			newObj.Values.AddRange(this.Values);
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			// The count is written first as Int32, then one Int32 per value. For example, 3 values
			// take 5 + 4 + 12 = 21 bytes.
			bw.Write(Values.Count);
			for (int i = 0; i < Values.Count; i++)
			{
				bw.Write(Values[i]);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			// Values are appended to the existing list, so an instance that already has data keeps
			// it. A count of zero or below reads nothing.
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				Values.Add(br.ReadInt32());
			}
		}
	}
	/// <summary>
	/// Wartości danego parametru całkowitego short 16bit (int)
	/// </summary>
	public class ShortValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Wartości parametru
		/// </summary>
		public List<short> Values = new List<short>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public ShortValuesOfParam() : base(TypeOfParam.ShortValue) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public ShortValuesOfParam(int idParam) : base(TypeOfParam.ShortValue, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			ShortValuesOfParam ip = (ShortValuesOfParam)newData;
			Values.AddRange(ip.Values);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			ShortValuesOfParam newObj = new ShortValuesOfParam();
			newObj.IDParam = IDParam;
			newObj.Values.AddRange(this.Values);
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			// The count stays a 4-byte Int32 while each value is 2 bytes. For example, 3 values
			// take 5 + 4 + 6 = 15 bytes.
			bw.Write(Values.Count);
			for (int i = 0; i < Values.Count; i++)
			{
				bw.Write(Values[i]);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				// Must read Int16 to match the 2-byte write. A wider read would shift every field
				// that follows in the stream.
				Values.Add(br.ReadInt16());
			}
		}
	}
	/// <summary>
	/// Wartości danego parametru całkowitego (long)
	/// </summary>
	public class LongValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Wartości parametru
		/// </summary>
		public List<long> Values = new List<long>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public LongValuesOfParam() : base(TypeOfParam.LongValue) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public LongValuesOfParam(int idParam) : base(TypeOfParam.LongValue, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			LongValuesOfParam lp = (LongValuesOfParam)newData;
			Values.AddRange(lp.Values);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			LongValuesOfParam newObj = new LongValuesOfParam();
			newObj.IDParam = IDParam;
			newObj.Values.AddRange(this.Values);
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			// Each value takes 8 bytes. For example, 3 values give 5 + 4 + 24 = 33 bytes.
			bw.Write(Values.Count);
			for (int i = 0; i < Values.Count; i++)
			{
				bw.Write(Values[i]);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				Values.Add(br.ReadInt64());
			}
		}
	}

	/// <summary>
	/// Wartości danego parametru wartości z GPS (longitude, latitude)
	/// </summary>
	public class LocationValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Współrzedna Longitude
		/// </summary>
		public List<int> Longitude = new List<int>();
		/// <summary>
		/// Współrzedna Latitude
		/// </summary>
		public List<int> Latitude = new List<int>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public LocationValuesOfParam() : base(TypeOfParam.LocationValue) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public LocationValuesOfParam(int idParam) : base(TypeOfParam.LocationValue, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			// Both lists are appended from the same object. They stay equal in length only if the
			// lists in newData are equal in length.
			LocationValuesOfParam lp = (LocationValuesOfParam)newData;
			Longitude.AddRange(lp.Longitude);
			Latitude.AddRange(lp.Latitude);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			LocationValuesOfParam newObj = new LocationValuesOfParam();
			newObj.IDParam = IDParam;
			newObj.Longitude.AddRange(this.Longitude);
			newObj.Latitude.AddRange(this.Latitude);
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			// One count covers both lists, and pairs are written interleaved, longitude then
			// latitude. Latitude must be at least as long as Longitude or the indexer throws.
			// Latitudes beyond that count are not written.
			bw.Write(Longitude.Count);
			for (int i = 0; i < Longitude.Count; i++)
			{
				bw.Write(Longitude[i]);
				bw.Write(Latitude[i]);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				// The pair is read in the order it was written, so both lists come out equal in
				// length.
				Longitude.Add(br.ReadInt32());
				Latitude.Add(br.ReadInt32());
			}
		}
	}

	/// <summary>
	/// Wartość binarna wraz z przedziałem ważności
	/// </summary>
	public class BinValue : ISerialize
	{
		/// <summary>
		/// Ważny od
		/// </summary>
		public int From;
		/// <summary>
		/// Ważny do
		/// </summary>
		public int To;
		/// <summary>
		/// Wartość boolowska
		/// </summary>
		public bool Value;
		/// <summary>
		/// Default constructor
		/// </summary>
		public BinValue()
		{ }
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public BinValue Clone()
		{ return (BinValue)this.MemberwiseClone(); }
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			// Each entry takes 9 bytes: two Int32 bounds and one Boolean byte.
			bw.Write(From);
			bw.Write(To);
			bw.Write(Value);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			From = br.ReadInt32();
			To = br.ReadInt32();
			Value = br.ReadBoolean();
		}
	}
	/// <summary>
	/// Wartości danego parametru binarnego
	/// </summary>
	public class BinaryValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Wartości parametru
		/// </summary>
		public List<BinValue> Values = new List<BinValue>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public BinaryValuesOfParam() : base(TypeOfParam.Binary) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public BinaryValuesOfParam(int idParam) : base(TypeOfParam.Binary, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			// Appends the same BinValue objects, not copies, so a later change to an entry shows
			// in both objects.
			BinaryValuesOfParam bp = (BinaryValuesOfParam)newData;
			Values.AddRange(bp.Values);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			BinaryValuesOfParam newObj = new BinaryValuesOfParam();
			newObj.IDParam = IDParam;
			// Each entry is cloned, so the copy shares no BinValue with this object.
			for (int i = 0; i < this.Values.Count; i++)
			{ newObj.Values.Add(this.Values[i].Clone()); }
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			bw.Write(Values.Count);
			for (int i = 0; i < Values.Count; i++)
			{
				Values[i].Serialize(bw);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				// A new BinValue is created per entry. Reusing one instance would leave every list
				// item pointing at the last value read.
				BinValue bv = new BinValue();
				bv.Deserialize(br);
				Values.Add(bv);
			}
		}
	}
	/// <summary>
	/// Wartość RFIDowa wraz z przedziałem ważności
	/// </summary>
	public class RFIDValue : ISerialize
	{
		/// <summary>
		/// Ważny od
		/// </summary>
		public int From;
		/// <summary>
		/// Ważny do
		/// </summary>
		public int To;
		/// <summary>
		/// Wartość numeryczna
		/// </summary>
		public long Value;
		/// <summary>
		/// Id kierowcy przypisany do kodu RFID
		/// </summary>
		public int IdDriver;
		/// <summary>
		/// Default constructor
		/// </summary>
		public RFIDValue()
		{ }
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public RFIDValue Clone()
		{ return (RFIDValue)this.MemberwiseClone(); }
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			// Each entry takes 20 bytes, in this fixed order: From and To as Int32, Value as
			// Int64, IdDriver as Int32.
			bw.Write(From);
			bw.Write(To);
			bw.Write(Value);
			bw.Write(IdDriver);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			From = br.ReadInt32();
			To = br.ReadInt32();
			Value = br.ReadInt64();
			IdDriver = br.ReadInt32();
		}
	}
	/// <summary>
	/// Wartości danego parametru RFID
	/// </summary>
	public class RFIDValuesOfParam : ValuesOfParam
	{
		/// <summary>
		/// Wartości parametru
		/// </summary>
		public List<RFIDValue> Values = new List<RFIDValue>();
		/// <summary>
		/// Nowa instancja
		/// </summary>
		public RFIDValuesOfParam() : base(TypeOfParam.RFID) { }
		/// <summary>
		/// Nowa instancja
		/// </summary>
		/// <param name="idParam">ID parametru alarmowego lub parametru dynacznego</param>
		public RFIDValuesOfParam(int idParam) : base(TypeOfParam.RFID, idParam) { }
		/// <summary>
		/// Dodaje nowe dane
		/// </summary>
		/// <param name="newData">Obiekt zawierający nowe dane</param>
		public override void AddData(ValuesOfParam newData)
		{
			// Appends the same RFIDValue objects, not copies. A different subclass throws
			// InvalidCastException.
			RFIDValuesOfParam bp = (RFIDValuesOfParam)newData;
			Values.AddRange(bp.Values);
		}
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public override ValuesOfParam Clone()
		{
			RFIDValuesOfParam newObj = new RFIDValuesOfParam();
			newObj.IDParam = IDParam;
			// Entries are cloned one by one, so the copy can be changed without touching this
			// object's entries.
			for (int i = 0; i < this.Values.Count; i++)
			{ newObj.Values.Add(this.Values[i].Clone()); }
			return newObj;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			bw.Write(Values.Count);
			for (int i = 0; i < Values.Count; i++)
			{
				Values[i].Serialize(bw);
			}
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				RFIDValue bv = new RFIDValue();
				bv.Deserialize(br);
				Values.Add(bv);
			}
		}
	}
}

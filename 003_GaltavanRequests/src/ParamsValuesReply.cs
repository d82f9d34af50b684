/*
 * Returns parameter values as two independent lists: int Times and polymorphic ValuesOfParam
 * entries. On the wire, each value is preceded by a one-byte type tag. Deserialize uses that tag
 * to pick the matching subclass through CreateValue, then lets the new object read its own fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

using DataObjects;

namespace Galtavan.Requests
{
	public class ParamsValuesReply : GaltavanReply
	{
		public List<int>				Times = new List<int>();
		public List<ValuesOfParam>		Values = new List<ValuesOfParam>();

		public ParamsValuesReply():base(RequestType.ParamsValues, ResultCodes.Ok)
		{
		}

		public ParamsValuesReply(ResultCodes code):base(RequestType.ParamsValues, code)
		{
		}

		public ParamsValuesReply Clone()
		{
			ParamsValuesReply reply = new ParamsValuesReply(this.ResultCode);
			// Times holds ints, so AddRange gives an independent copy; the values are cloned one
			// by one.
			reply.Times.AddRange(this.Times);
			for(int i=0; i<Values.Count; i++)
			{
				reply.Values.Add(Values[i].Clone());
			}
			return reply;
		}

		public override void			Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Times.Count);
			for(int i=0; i<Times.Count; i++)
			{
				bw.Write(Times[i]);
			}

			bw.Write(Values.Count);
			for(int i=0; i<Values.Count; i++)
			{
				// The tag is the enum cast to a byte, so TypeOfParam values must fit in one byte
				// to survive the round trip.
				bw.Write((byte)Values[i].Type);
				Values[i].Serialize(bw);
			}
		}

		public override void			Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				Times.Add(br.ReadInt32());
			}
			
			count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				ValuesOfParam.TypeOfParam type = (ValuesOfParam.TypeOfParam)br.ReadByte();
				ValuesOfParam value = CreateValue(type);
				value.Deserialize(br);
				Values.Add(value);
			}
		}

		/// <summary>
		/// Maps a tag to an empty instance of its subclass, ready for Deserialize. Any tag without
		/// a case returns null.
		/// </summary>
		ValuesOfParam CreateValue(ValuesOfParam.TypeOfParam type)
		{
			switch(type)
			{
				case ValuesOfParam.TypeOfParam.IntValue:
					return new IntValuesOfParam();
				case ValuesOfParam.TypeOfParam.LongValue:
					return new LongValuesOfParam();
				case ValuesOfParam.TypeOfParam.LocationValue:
					return new LocationValuesOfParam();
				case ValuesOfParam.TypeOfParam.Binary:
					return new BinaryValuesOfParam();
				case ValuesOfParam.TypeOfParam.RFID:
					return new RFIDValuesOfParam();
				case ValuesOfParam.TypeOfParam.ShortValue:
					return new ShortValuesOfParam();
			}
			return null;
		}
	}
}

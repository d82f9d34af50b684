/*
 * Asks for the values of selected parameters of one vehicle between From and To. The body is
 * IdVehicle, From, To, then an int count and that many parameter ids. For example, two ids make 4
 * + 4 + 4 + 4 + 2·4 = 24 bytes.
 */
using System;
using System.IO;

using DataObjects;
using System.Collections.Generic;

namespace Galtavan.Requests
{
	public class ParamsValuesRequest : GaltavanRequest
	{
		public int IdVehicle;
		public int From,To;
		public List<int> IdParams	= new List<int>();

		public ParamsValuesRequest():base(RequestType.ParamsValues)
		{
		}

		public ParamsValuesRequest Clone()
		{
			ParamsValuesRequest request = new ParamsValuesRequest();

			request.SessionID	= this.SessionID;
			request.IdVehicle	= this.IdVehicle;
			request.From		= this.From;
			request.To			= this.To;
			// The ids are ints, so the new list is an independent copy.
			foreach(int ID in IdParams)
			{
				request.IdParams.Add(ID);
			}
			return request;
		}

		public override void	Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(IdVehicle);
			bw.Write(From);
			bw.Write(To);

			bw.Write(IdParams.Count);
			for(int i=0; i<IdParams.Count; i++)
			{
				bw.Write(IdParams[i]);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			IdVehicle = br.ReadInt32();
			From	  = br.ReadInt32();
			To		  = br.ReadInt32();

			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				IdParams.Add(br.ReadInt32());
			}
		}
	}
}

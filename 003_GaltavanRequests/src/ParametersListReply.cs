/*
 * Returns the parameter list as an int count followed by each Parameter's own serialization. Clone
 * builds a new list of cloned parameters. It copies ResultCode and Type by hand, because the
 * parameterless constructor starts from Ok.
 */
using System;
using System.IO;

using System.Collections.Generic;
using DataObjects;

namespace Galtavan.Requests
{
	public class ParametersListReply : GaltavanReply
	{
		public List<Parameter>	Params = new List<Parameter>();

		public ParametersListReply():base(RequestType.ParametersList, ResultCodes.Ok)
		{
		}

		public ParametersListReply(ResultCodes code):base(RequestType.ParametersList, code)
		{
		}

		public ParametersListReply Clone()
		{
			ParametersListReply rep=new ParametersListReply();
			rep.ResultCode = this.ResultCode;
			rep.Type=this.Type;

			rep.Params = new List<Parameter>();
			foreach(Parameter p in Params)
			{
				rep.Params.Add(p.Clone());
			}

			return rep;
		}
	
		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Params.Count);
			for(int i=0; i<Params.Count; i++)
			{
				Params[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			// A count of 0 leaves Params empty. Items are appended rather than replacing earlier
			// entries.
			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				Parameter l = new Parameter();
				l.Deserialize(br);
				Params.Add(l);
			}
		}
	}
}

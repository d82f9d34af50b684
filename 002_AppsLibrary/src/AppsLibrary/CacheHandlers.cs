/*
 * Holds two caches. CObjStatusVehicles is an in-memory list of VehicleStatusInfo with a result
 * code that starts as Fail, and it has no file. CObjTriggers stores triggers of several kinds in
 * triggers.dat and treats removal as deactivation, so inactive triggers stay in the list and in
 * the file, while Clone hands out only active ones.
 */
using Galtavan;
using Galtavan.Requests;
using DataObjects;
using System;
using System.Collections.Generic;
using System.IO;
using FentaTo.Log;

namespace AppsLibrary
{
	public class CObjStatusVehicles
	{
		public List<VehicleStatusInfo> Vehicles = new List<VehicleStatusInfo>();
		public ResultCodes ResultCode = ResultCodes.Fail;

		public CObjStatusVehicles() { }

		public CObjStatusVehicles Clone()
		{
			CObjStatusVehicles obj = new CObjStatusVehicles();
			obj.Vehicles = new List<VehicleStatusInfo>();
			obj.ResultCode = ResultCode;
			foreach (VehicleStatusInfo item in Vehicles)
				obj.Vehicles.Add(item.Clone());
			return obj;
		}
	}

	public class CObjTriggers : CObj
	{
		public List<Trigger> Trigers = new List<Trigger>();
		public short Version = VersionStatic;

		public CObjTriggers() : base("triggers.dat") { }

		public override void Serialize(BinaryWriter bw)
		{
			bw.Write(VersionStatic);

			bw.Write(Trigers.Count);
			foreach (Trigger item in Trigers)
			{
				// The type byte comes first so that Deserialize can ask TriggerFactory for the
				// right Trigger kind before that trigger reads its own fields.
				bw.Write((byte)item.Type);
				item.Serialize(bw);
			}
		}

		public override void Deserialize(BinaryReader br)
		{
			Version = br.ReadInt16();

			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// The byte is cast to TriggerType, and the created trigger then reads the rest of
				// its record.
				Trigger trigger = TriggerFactory.CreateTrigger((TriggerType)br.ReadByte());
				trigger.Deserialize(br);
				Trigers.Add(trigger);
			}
		}

		public CObjTriggers Clone()
		{
			CObjTriggers obj = new CObjTriggers();
			obj.Trigers = new List<Trigger>();

			foreach (Trigger item in Trigers)
			{
				if (item.Active)
					obj.Trigers.Add(item.Clone());
			}
			return obj;
		}

		/// <summary>
		/// Searches inactive triggers too, returning a clone of the first one with that id.
		/// </summary>
		public Trigger GetTrigger(int id)
		{
			foreach (Trigger item in Trigers)
			{
				if (item.IdTrigger == id)
					return item.Clone();
			}
			return null;
		}

		public bool Mod(Trigger p)
		{
			for (int i = Trigers.Count, j = 0; j < i; j++)
			{
				if (Trigers[j].IdTrigger == p.IdTrigger)
				{
					Trigers[j] = p.Clone();
					return true;
				}
			}
			return false;
		}

		public bool ModNotify(int idTrigger, bool notify)
		{
			for (int i = Trigers.Count, j = 0; j < i; j++)
			{
				if (Trigers[j].IdTrigger == idTrigger)
				{
					Trigers[j].Notify = notify;
					return true;
				}
			}
			return false;
		}

		public bool Remove(int id)
		{
			for (int i = Trigers.Count, j = 0; j < i; j++)
			{
				Trigger trigger = Trigers[j];
				if (trigger.IdTrigger == id)
				{
					trigger.Active = false; //remove = mark as not active
					return true;
				}
			}
			return false;
		}

		public override bool Read(string dir)
		{
			// A missing file keeps Version at VersionStatic, so the base result, false, is
			// returned unchanged.
			bool ok = base.Read(dir);
			//if file exist but of other version - 
			if (Version != VersionStatic)
			{
				Trigers.Clear();
				return false;
			}
			return ok;
		}

		public static readonly short VersionStatic = 2;
	}
}

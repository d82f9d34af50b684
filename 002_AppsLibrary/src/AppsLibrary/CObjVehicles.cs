/*
 * Caches vehicles in vehicles2.dat behind a version header, 10 here, and a count, and finds them
 * by IdMeasureObject. GetVehicle and Clone hand out clones, ModVehicleInCache stores one, and
 * DelVehicleFromCache removes an entry. Read empties the list on a version mismatch.
 */
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjVehicles : CObj
    {
        public List<Vehicle> Vehicles = new List<Vehicle>();
        public short Version = VersionStatic;

        public CObjVehicles() : base("vehicles2.dat") { }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(VersionStatic);

            bw.Write(Vehicles.Count);
            for (int i = 0; i < Vehicles.Count; i++)
                Vehicles[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            Version = br.ReadInt16();

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Vehicle Vehicle = new Vehicle();
                Vehicle.Deserialize(br);
                Vehicles.Add(Vehicle);
            }
        }

        public Vehicle GetVehicle(int id)
        {
            foreach (Vehicle item in Vehicles)
            {
                if (item.IdMeasureObject == id)
                    return item.Clone();
            }
            return null;
        }

		public void DelVehicleFromCache(int idVehicle)
        {
            foreach (Vehicle item in Vehicles)
            {
                if (item.IdMeasureObject == idVehicle)
                {
                    // Returning right after Remove keeps the foreach from advancing over the
                    // changed list, which would throw.
                    Vehicles.Remove(item);
                    return;
                }
            }
        }

		/// <summary>
		/// Acts as add-or-replace. The first vehicle with the same IdMeasureObject is removed, and
		/// the break ends the loop before the list is enumerated again. A clone of v is always
		/// appended, so an edited vehicle moves to the end of the list.
		/// </summary>
		public void ModVehicleInCache(Vehicle v)
        {
            foreach (Vehicle item in Vehicles)
            {
                if (item.IdMeasureObject == v.IdMeasureObject)
                {
                    Vehicles.Remove(item);
                    break;
                }
            }

            Vehicles.Add(v.Clone());
        }

        //skipped archived and objects not in the given list
        public CObjVehicles Clone(List<int> lst)
        {
            CObjVehicles c_Vehicles = new CObjVehicles();

            c_Vehicles.Vehicles = new List<Vehicle>();
            foreach (Vehicle item in Vehicles)
            {
                // lst must not be null; vehicles that are archived or absent from lst are left
                // out.
                if (!item.Archived && lst.Contains(item.IdMeasureObject))
                    c_Vehicles.Vehicles.Add(item.Clone());
            }

            return c_Vehicles;
        }

        public override bool Read(string dir)
        {
            bool ok = base.Read(dir);
            //if file exist but of other version - 
            if (Version != VersionStatic)
            {
                Vehicles.Clear();
                return false;
            }
            return ok;
        }

        public static readonly short VersionStatic = 10;
    }
}

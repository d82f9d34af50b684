/*
 * Keeps a list of Device objects that the CObj base stores under "devices.dat", with a version
 * number, a count, then each device. Read drops the data when the version is not 1. Queries hand
 * out clones, and RefreshDevice stores one. Clone and UnallocatedDevs skip archived devices, while
 * GetDevice and VehicleDevice still return them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataObjects;

namespace AppsLibrary {
    public class CObjDevices : CObj {

        public static readonly Int16 VersionStatic = 1;

        public  Int16 Version = VersionStatic;
        public List<Device> Devices = new List<Device>();

        public CObjDevices() : base("devices.dat") { }

        public Device GetDevice(int id) {
            foreach (var dev in Devices) {
                if (dev.IdDevice == id)
                    return dev.Clone();
            }
            return null;
        }

        /// <summary>
        /// Removes the first device with the same IdDevice and then appends a clone, so an updated
        /// device moves to the end of the list. The break right after Remove stops the foreach
        /// before it goes on over the changed list, which would throw.
        /// </summary>
        public void RefreshDevice(Device dev) {
            foreach (var d in Devices) {
                if (d.IdDevice == dev.IdDevice) {
                    Devices.Remove(d);
                    break;
                }
            }
            Devices.Add(dev.Clone());
        }

        /// <summary>
        /// Copies only devices that are not archived, so the clone can hold fewer devices than this
        /// list.
        /// </summary>
        public CObjDevices Clone() {
            CObjDevices res = new CObjDevices();
            res.Devices = new List<Device>();
            foreach (Device dev in this.Devices)  {
                if (!dev.Archived)
                    res.Devices.Add(dev.Clone());
            }
            return res;
        }

        /// <summary>
        /// A device counts as unallocated when it is not archived and its IdMeasureObject is
        /// negative.
        /// </summary>
        public List<Device> UnallocatedDevs() {
            var res = new List<Device>();
            foreach (Device dev in this.Devices)  {
                if (!dev.Archived && dev.IdMeasureObject < 0)
                    res.Add(dev.Clone());
            }
            return res;
        }
        /// <summary>
        /// Returns a clone of the first device whose IdMeasureObject equals idVehicle, archived or
        /// not, or null when none matches.
        /// </summary>
        public Device VehicleDevice(int idVehicle) {
            foreach (Device dev in this.Devices)  {
                if (dev.IdMeasureObject == idVehicle)
                    return dev.Clone();
            }
            return null;
        }
        public override void Serialize(System.IO.BinaryWriter bw) {
            bw.Write(VersionStatic);
            bw.Write(Devices.Count);
            for (int i = 0; i < Devices.Count; i++) {
                 Devices[i].Serialize(bw);
            }
        }

        public override void Deserialize(System.IO.BinaryReader br) {
            Version = br.ReadInt16();
            Int32 cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++) {
                Device p = new Device();
                p.Deserialize(br);
                Devices.Add(p);
            }
        }

        public override bool Read(string dir) {
            var res = base.Read(dir);
            if (Version != VersionStatic)  {
                Devices.Clear();
                return false;
            }
            return res;
        }
    }
}

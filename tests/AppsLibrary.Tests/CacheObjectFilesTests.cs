/*
 * Checks that each cache object survives a trip to disk: it is written into a temp directory, the
 * expected .dat file name is checked, and a new empty instance reads it back so one field can be
 * compared. Per-key caches are checked to put their key into the file name. The last test covers
 * Read on a missing file and on a file whose version differs from the current one.
 */
using System;
using System.IO;
using DataObjects;
using Xunit;

namespace AppsLibrary.Tests
{
    /// <summary>
    /// Each cache object writes its .dat file under the directory it is given and reads it back
    /// into a fresh object.
    /// </summary>
    public class CacheObjectFilesTests : IDisposable
    {
        /// <summary>
        /// Ends with the separator because WriteRead and the version test build paths by plain
        /// concatenation, Dir + fileName; a new GUID per test instance gives each test its own
        /// directory.
        /// </summary>
        private readonly string Dir = Path.Combine(Path.GetTempPath(), "AppsLibTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public void Dispose()
        {
            // A test may end before anything created the directory, so its existence is checked
            // before deleting.
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Runs Write on the filled object, checks that exactly fileName appeared under Dir, then
        /// runs Read on a separate empty instance; returning that instance lets the caller assert a
        /// field that could only have come from the file.
        /// </summary>
        private T WriteRead<T>(CObj written, string fileName, T fresh) where T : CObj
        {
            Assert.True(written.Write(Dir));
            Assert.True(File.Exists(Dir + fileName));
            Assert.True(fresh.Read(Dir));
            return fresh;
        }

        [Fact]
        public void CardFileCachesRoundTrip()
        {
            var veh = new CObjVehicles();
            veh.Vehicles.Add(new Vehicle { IdMeasureObject = 7, UniqName = "WX 1234", RegistrationNr = "WX1234" });
            Assert.Equal("WX1234", WriteRead(veh, "vehicles2.dat", new CObjVehicles()).Vehicles[0].RegistrationNr);

            var per = new CObjPersons();
            // The RFID 1234567890123 is above int.MaxValue, so this checks that the full 64-bit
            // value is stored and read back.
            per.Persons.Add(new Person(4, "Kowalski", "Jan", 1234567890123L));
            Assert.Equal(1234567890123L, WriteRead(per, "persons.dat", new CObjPersons()).Persons[0].RFID);

            var area = new CObjAreas();
            area.Areas.Add(new Area { IdArea = 3, Name = "Baza" });
            Assert.Equal("Baza", WriteRead(area, "areas.dat", new CObjAreas()).Areas[0].Name);

            var org = new CObjOrgUnits();
            org.OrgUnits.Add(new OrgUnit { IdOwner = 10, IdOwnerParent = 1, Name = "Oddział" });
            Assert.Equal("Oddział", WriteRead(org, "orgunits.dat", new CObjOrgUnits()).OrgUnits[0].Name);

            var par = new CObjParams();
            par.Params.Add(new Parameter { IdParam = 100, IdVehicle = 7, Name = "Paliwo" });
            Assert.Equal(100, WriteRead(par, "params.dat", new CObjParams()).Params[0].IdParam);

            var dev = new CObjDevices();
            dev.Devices.Add(new Device { IdDevice = 5, SerialNR = "SN-55" });
            Assert.Equal("SN-55", WriteRead(dev, "devices.dat", new CObjDevices()).Devices[0].SerialNR);

            var tags = new CObjAreaTags();
            tags.AreaTags.Add(new AreaTag { IdTag = 2, Name = "Klienci" });
            Assert.Equal("Klienci", WriteRead(tags, "area_tags.dat", new CObjAreaTags()).AreaTags[0].Name);

            var targets = new CObjRoutesTargets();
            targets.RoutesTargets.Add(new RoutesTarget { IdRoutesTarget = 3, Name = "Dostawa" });
            Assert.Equal("Dostawa", WriteRead(targets, "routes_targets.dat", new CObjRoutesTargets()).RoutesTargets[0].Name);

            var trig = new CObjTriggers();
            // The list is typed by the Trigger base class; the IsType check below shows that the
            // concrete TriggerSpeedExceedXX type is restored on read, not only the shared fields.
            trig.Trigers.Add(new TriggerSpeedExceedXX { IdTrigger = 1, IdPerson = 2, Notify = true, Active = true });
            Trigger t = Assert.Single(WriteRead(trig, "triggers.dat", new CObjTriggers()).Trigers);
            Assert.IsType<TriggerSpeedExceedXX>(t);
            Assert.Equal(1, t.IdTrigger);
        }

        [Fact]
        public void PerKeyCachesRoundTripUnderTheirOwnFileNames()
        {
            // The constructor's key, 7, ends up in the file name, so each key gets its own file.
            var routes = new CObjRoutes(7);
            routes.Routes.Add(new RouteSegment { IdSegment = 1, IdVehicle = 7, StartTime = 100, StopTime = 3700 });
            Assert.Equal(3700, WriteRead(routes, "routes37.dat", new CObjRoutes(7)).Routes[0].StopTime);

            var byId = new CObjRoutesPerson(4, 0);
            byId.Routes.Add(new RouteSegment { IdSegment = 2, StartTime = 10, StopTime = 20 });
            // With a person id of 4 and an RFID of 0 the file name takes the id form, _id4.
            Assert.Equal(2, WriteRead(byId, "routesPerson1_id4.dat", new CObjRoutesPerson(4, 0)).Routes[0].IdSegment);

            // Without a person id the file is keyed by the RFID.
            var byRfid = new CObjRoutesPerson(0, 99);
            byRfid.Routes.Add(new RouteSegment { IdSegment = 3 });
            Assert.Equal(3, WriteRead(byRfid, "routesPerson1_rfid99.dat", new CObjRoutesPerson(0, 99)).Routes[0].IdSegment);

            var limits = new CObjSpeedLimits(7);
            limits.Limits.Add(new SpeedLimit { Start = 100, Stop = 200, Limit = 90 });
            Assert.Equal((byte)90, WriteRead(limits, "speedlimit7.dat", new CObjSpeedLimits(7)).Limits[0].Limit);

            // The alarm list's file name carries the name of its AlarmUserType value, here Alerts.
            var alarms = new CObjAlarmsList(AlarmUserType.Alerts, 0);
            alarms.Alarms.Add(new AlarmObj { ID = 1, IdVehicle = 7, Address = "Prosta 1" });
            Assert.Equal("Prosta 1", WriteRead(alarms, "alerts_Alerts.dat", new CObjAlarmsList(AlarmUserType.Alerts, 0)).Alarms[0].Address);

            var all = new CObjAlarms();
            all.Alarms.Add(new AlarmObj { ID = 2 });
            Assert.Equal(2, WriteRead(all, "alarms.dat", new CObjAlarms()).Alarms[0].ID);
        }

        [Fact]
        public void FileOfAnotherVersionIsDroppedAndMissingFileReadsFalse()
        {
            // Before anything is written neither the directory nor the file exists, and Read
            // reports false instead of throwing.
            Assert.False(new CObjVehicles().Read(Dir));

            Directory.CreateDirectory(Dir);
            // Writes by hand a file that starts with a short version one below VersionStatic,
            // followed by an int 0.
            using (var bw = new BinaryWriter(File.Create(Dir + "vehicles2.dat")))
            {
                bw.Write((short)(CObjVehicles.VersionStatic - 1));
                bw.Write(0);
            }
            var veh = new CObjVehicles();
            veh.Vehicles.Add(new Vehicle());
            // Read rejects the version mismatch, and the vehicle added beforehand is gone, so a
            // failed read leaves the list empty instead of keeping its old contents.
            Assert.False(veh.Read(Dir));
            Assert.Empty(veh.Vehicles);
        }
    }
}

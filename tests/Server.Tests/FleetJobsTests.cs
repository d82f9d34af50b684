/*
 * Runs the cache manager's fleet operations against an in-process server and checks their effects
 * in three places: the in-memory cache, the server's DataStore, and the cache files on disk. The
 * operations cover vehicles, devices, buzzers, fuel capacity, persons with photos and cards, users
 * and organisational units, plus the background sync of server-side changes. FleetFixture extends
 * the shared fixture with image callbacks that keep a photo as its raw bytes, and it logs in once
 * so every test starts with a filled cache. Each test calls a CacheMgr async method, waits with
 * Done and judges the result with Ok or Refused. All tests in FleetJobsTests share one fixture
 * instance, so changes one test makes to the server data stay visible to the others.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AppsLibrary;
using AppsLibrary.Cache;
using DataObjects;
using Galtavan.Requests;
using GaltavanServer;
using Torlafen.DataTypes;
using Xunit;
using static Server.Tests.ServerFixture;

namespace Server.Tests
{
    /// <summary>
    /// The stand-in with CacheMgr logged in as anna, driver photos kept as files (an image is its
    /// bytes), on this fixture's own cache folder.
    /// </summary>
    public class FleetFixture : ServerFixture
    {
        /// <summary>
        /// The base constructor has already started the server and the cache and sent the refused
        /// login. This login then fills the cache that this fixture's StartCache set up, and if it
        /// fails, fixture creation fails for the whole class.
        /// </summary>
        public FleetFixture()
        {
            Assert.Equal(ResultCodes.Ok, Login("anna", "demo123").ResultCode);
        }

        /// <summary>
        /// The base constructor calls this virtual method, and C# dispatches it to this override
        /// even there. So the image callbacks below are in place before the base fixture's first
        /// login and before this class's own login.
        /// </summary>
        public override void StartCache()
        {
            // Only the three image slots are filled. CreateImage, LoadImage and SaveImage go into
            // the positions the base fixture leaves null, and the remaining arguments match the
            // base version.
            Assert.True(CacheMgr.Initialize(CacheDir, "/", Params.Store, null, CreateImage, LoadImage, SaveImage, null, null));
        }

        /// <summary>
        /// The image object is the byte array itself and size is its length. The image type is not
        /// looked at, and creation always reports success.
        /// </summary>
        private static bool CreateImage(byte[] data, CacheImages.EImageType type, out object image, out int size)
        {
            image = data;
            size = data.Length;
            return true;
        }

        private static bool SaveImage(string path, object image)
        {
            // The target folder is created first so that WriteAllBytes does not fail on a missing
            // directory. CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, (byte[])image);
            return true;
        }

        private static bool LoadImage(string path, out object image, out int size)
        {
            // A missing file yields a null image, size 0 and a false return instead of an
            // exception.
            image = File.Exists(path) ? File.ReadAllBytes(path) : null;
            size = image == null ? 0 : ((byte[])image).Length;
            return image != null;
        }
    }

    /// <summary>
    /// Each test talks to CacheMgr, which is static, and uses the fixture only for its server, its
    /// starting data and its helpers.
    /// </summary>
    public class FleetJobsTests : IClassFixture<FleetFixture>
    {
        private readonly FleetFixture F;
        /// <summary>
        /// Store is the running server's own data store. Tests read it directly to prove that a
        /// change really reached the server side and is not only in the cache.
        /// </summary>
        private readonly DataStore Store;

        public FleetJobsTests(FleetFixture fixture)
        {
            F = fixture;
            Store = F.Server.Store;
        }

        /// <summary>
        /// Fills a freshly constructed cache object from the client cache folder and asserts that
        /// the read succeeded. Checks made on the result therefore see what was saved to disk
        /// rather than the in-memory cache.
        /// </summary>
        private T Read<T>(T cacheFile) where T : CObj
        {
            Assert.True(cacheFile.Read(CacheMgr.CacheDirClient));
            return cacheFile;
        }

        [Fact]
        public void Vehicle_AddModDel_ReachTheServer_TheCacheAndItsFile()
        {
            var add = new AddVehicleAndDeviceRequest();
            add.Vehicle = new Vehicle { UniqName = "Ciągnik 9", RegistrationNr = "PO 99999", Mark = "MAN", Model = "TGX", ProdYear = 2022, IdOwner = 1 };
            add.Dev = new Device { SerialNR = "356307042441099", GlobalTypeID = 4, IsActive = true };
            // The vehicle and its device go to the server in one request. The reply carries both
            // the vehicle and the device with the ids the server assigned.
            CacheRequest req = Done(CacheMgr.AddVehiclesAndDeviceAsync(add, null));
            Ok(req);
            var added = (AddVehiclesAndDeviceReply)req.RequestReply;
            // id is the server-assigned vehicle id. It is used for every later lookup,
            // modification and deletion in this test.
            int id = added.Vehicle.IdMeasureObject;
            Assert.Equal("PO 99999", CacheMgr.GetVehicle(id).RegistrationNr);
            Assert.Contains(CacheMgr.GetVehicles().Vehicles, v => v.IdMeasureObject == id);
            // The new device must be cached with its owner set to the new vehicle. VehicleDevice
            // must also find it by vehicle id.
            Assert.Equal(id, CacheMgr.GetDevice(added.Dev.IdDevice).IdMeasureObject);
            Assert.Equal("356307042441099", CacheMgr.VehicleDevice(id).SerialNR);
            // A device the server already has is refused.
            Refused(Done(CacheMgr.AddVehiclesAndDeviceAsync(add, null)), ResultCodes.DeviceExists);

            // The cached vehicle is edited and sent back whole as the modification. The new
            // registration must then appear both in the cache and in the server's list.
            Vehicle mod = CacheMgr.GetVehicle(id);
            mod.RegistrationNr = "PO 11111";
            Ok(Done(CacheMgr.ModVehicleAsync(new ModVehicleRequest { Vehicle = mod }, null)));
            Assert.Equal("PO 11111", CacheMgr.GetVehicle(id).RegistrationNr);
            Assert.Equal("PO 11111", Store.Data.Vehicles.Single(v => v.IdMeasureObject == id).RegistrationNr);

            Ok(Done(CacheMgr.DelVehicleAsync(new DelVehicleRequest { IdVehicle = id }, null)));
            Assert.Null(CacheMgr.GetVehicle(id));
            Assert.DoesNotContain(Store.Data.Vehicles, v => v.IdMeasureObject == id);
            // The removal is checked in memory, on the server and in the vehicles file read from
            // disk, so it must have been saved as well as applied.
            Assert.DoesNotContain(Read(new CObjVehicles()).Vehicles, v => v.IdMeasureObject == id);
            // mod still holds the deleted vehicle. Both a second delete and a modify of that id
            // are refused with VehicleNotFound.
            Refused(Done(CacheMgr.DelVehicleAsync(new DelVehicleRequest { IdVehicle = id }, null)), ResultCodes.VehicleNotFound);
            Refused(Done(CacheMgr.ModVehicleAsync(new ModVehicleRequest { Vehicle = mod }, null)), ResultCodes.VehicleNotFound);
        }

        [Fact]
        public void Device_DisconnectAndConnect_MoveItBetweenUnallocatedAndItsVehicle()
        {
            // Assert.Subset takes the expected subset first. Every serial number in the reply must
            // therefore be one that appears in the fixture's data file.
            CacheRequest list = Done(CacheMgr.GetDevicesAsync(null));
            Ok(list);
            Assert.Subset(new HashSet<string>(((CObjDevices)list.RequestReply).Devices.Select(x => x.SerialNR)), new HashSet<string>(F.Data.Devices.Select(x => x.SerialNR)));

            // These checks read the cache right after the request. Disconnecting device 13 must
            // list it as unallocated and leave vehicle 3 with no device.
            Ok(Done(CacheMgr.DisconnectDeviceAsync(new DisconnectDeviceRequest { IdDevice = 13 }, null)));
            Assert.Contains(CacheMgr.UnallocatedDevs(), x => x.IdDevice == 13);
            Assert.Null(CacheMgr.VehicleDevice(3));

            // Connecting must put 13 back on vehicle 3 in the cache and drop it from the
            // unallocated list. The devices file on disk must also record vehicle 3 as its owner.
            Ok(Done(CacheMgr.ConnectDevice2CarAsync(new ConnectDevice2CarRequest { IdDevice = 13, IdVehicle = 3 }, null)));
            Assert.Equal(13, CacheMgr.VehicleDevice(3).IdDevice);
            Assert.DoesNotContain(CacheMgr.UnallocatedDevs(), x => x.IdDevice == 13);
            Assert.Equal(3, Read(new CObjDevices()).Devices.Single(x => x.IdDevice == 13).IdMeasureObject);

            // A device on another vehicle, or one the server does not know, is refused.
            Refused(Done(CacheMgr.ConnectDevice2CarAsync(new ConnectDevice2CarRequest { IdDevice = 11, IdVehicle = 3 }, null)), ResultCodes.DeviceConnectedToOtherCar);
            Refused(Done(CacheMgr.DisconnectDeviceAsync(new DisconnectDeviceRequest { IdDevice = 99 }, null)), ResultCodes.DeviceNotExists);
            // Device 11 must still report vehicle 1 afterwards, so the refused connect left the
            // cache unchanged.
            Assert.Equal(1, CacheMgr.GetDevice(11).IdMeasureObject);
        }

        [Fact]
        public void CheckDevice_AcceptsTheRightPinOnly()
        {
            // Only the matching pin succeeds. A wrong pin for the same serial gets
            // DeviceNotExists, the code these tests also expect for an unknown device.
            Ok(Done(CacheMgr.CheckDeviceAsync(new CheckDeviceRequest { SerialNR = "356307042441099", DevicePin = "4321" }, null)));
            Assert.Equal(ResultCodes.DeviceNotExists, Done(CacheMgr.CheckDeviceAsync(new CheckDeviceRequest { SerialNR = "356307042441099", DevicePin = "0000" }, null)).ResultCode);
        }

        [Fact]
        public void Buzzer_SetThenGet_ReadsTheNewState()
        {
            // Setting the buzzer to true reads back as SPEAK and setting it to false reads back as
            // BUZZER_OFF. The test leaves device 12 switched off, and the unknown device 99 is
            // refused.
            Ok(Done(CacheMgr.SetBuzzerStateAsync(12, true, null)));
            CacheRequest req = Done(CacheMgr.GetBuzzerStateAsync(12, null));
            Ok(req);
            Assert.Equal(BuzzerState.SPEAK, ((GetBuzzerStateReply)req.RequestReply).BuzzerState);

            Ok(Done(CacheMgr.SetBuzzerStateAsync(12, false, null)));
            Assert.Equal(BuzzerState.BUZZER_OFF, ((GetBuzzerStateReply)Done(CacheMgr.GetBuzzerStateAsync(12, null)).RequestReply).BuzzerState);
            Refused(Done(CacheMgr.GetBuzzerStateAsync(99, null)), ResultCodes.DeviceNotExists);
        }

        [Fact]
        public void FuelCapacity_IsAskedOnce_ThenAnsweredFromItsCache()
        {
            // Counts the GetFuelCapacity requests the server has already received. Later counts
            // are measured from this baseline, so requests sent by earlier tests do not matter.
            int asked = F.Server.Received().Count(t => t == RequestType.GetFuelCapacity);
            // Two identical calls for vehicle 2 must both return the data file's value. The count
            // afterwards shows that only the first call reached the server.
            for (int i = 0; i < 2; i++)
            {
                CacheRequest req = Done(CacheMgr.GetFuelCapacityAsync(2, null));
                Ok(req);
                Assert.Equal(F.Data.FuelCapacities[2], ((GetFuelCapacityReply)req.RequestReply).Value);
            }
            Assert.Equal(asked + 1, F.Server.Received().Count(t => t == RequestType.GetFuelCapacity));

            // A vehicle with no capacity known is asked again each time; an unknown one is refused.
            for (int i = 0; i < 2; i++)
                Assert.Equal(0.0, ((GetFuelCapacityReply)Done(CacheMgr.GetFuelCapacityAsync(3, null)).RequestReply).Value);
            // Worked count: the one request for vehicle 2 plus two for vehicle 3 gives asked + 3.
            // A capacity of 0 is therefore not served from the cache.
            Assert.Equal(asked + 3, F.Server.Received().Count(t => t == RequestType.GetFuelCapacity));
            Refused(Done(CacheMgr.GetFuelCapacityAsync(99, null)), ResultCodes.VehicleNotFound);
        }

        [Fact]
        public void Person_AddModDel_ReachTheServer_TheCacheAndItsFile()
        {
            // Unlike the vehicle add, a person add replies with the new id itself as a boxed int.
            CacheRequest add = Done(CacheMgr.AddPersonsAsync(new Person { IdOwner = 1, Name = "Ewa", LastName = "Lis", RFID = 4440001112223 }, null));
            Ok(add);
            int id = (int)add.RequestReply;
            Assert.Contains(CacheMgr.GetPersons().Persons, p => p.IdPerson == id && p.LastName == "Lis");
            // Looking up with id 0 and a card number finds the person by that card alone.
            Assert.Equal(id, CacheMgr.GetPerson(0, 4440001112223).IdPerson);

            Person mod = CacheMgr.GetPerson(id);
            mod.LastName = "Lisowska";
            // The cached person is edited and sent back whole. The new last name must show in the
            // cache and in the server's persons.
            Ok(Done(CacheMgr.ModPersonsAsync(mod, null)));
            Assert.Equal("Lisowska", CacheMgr.GetPerson(id).LastName);
            Assert.Equal("Lisowska", Store.Data.Persons.Single(p => p.IdPerson == id).LastName);

            Ok(Done(CacheMgr.DeldPersonsAsync(id, null)));
            // Deletion is checked in the cache, on the server and in the persons file. A second
            // delete of the same id is refused with NotExists.
            Assert.Null(CacheMgr.GetPerson(id));
            Assert.DoesNotContain(Store.Data.Persons, p => p.IdPerson == id);
            Assert.DoesNotContain(Read(new CObjPersons()).Persons, p => p.IdPerson == id);
            Refused(Done(CacheMgr.DeldPersonsAsync(id, null)), ResultCodes.NotExists);
        }

        [Fact]
        public void PersonPhoto_AddedShowsAtOnce()
        {
            CacheRequest add = Done(CacheMgr.AddPersonsAsync(new Person { IdOwner = 1, Name = "Olga", LastName = "Foto" }, null));
            int id = (int)add.RequestReply;
            // The bytes are arbitrary. The fixture's image callbacks keep them unchanged, so
            // GetPersonsPhoto must hand back an equal array.
            byte[] photo = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            Ok(Done(CacheMgr.AddPersonsPhotoAsync(new SetPersonPhotoRequest { IdPerson = id, Photo = photo }, null)));
            // The photo must be readable right after the request, with no reload. The person's
            // HavePhoto flag must be set, and the server must hold the same bytes.
            Assert.Equal(photo, (byte[])CacheMgr.GetPersonsPhoto(id));
            Assert.True(CacheMgr.GetPerson(id).HavePhoto);
            Assert.Equal(photo, Store.Data.PersonPhotos[id]);

            Refused(Done(CacheMgr.AddPersonsPhotoAsync(new SetPersonPhotoRequest { IdPerson = 99, Photo = photo }, null)), ResultCodes.NotExists);
            // After the refused upload for the unknown person, nothing is cached under that id.
            Assert.Null(CacheMgr.GetPersonsPhoto(99));
        }

        [Fact]
        public void PersonRFID_IsSet_AndFindsThePersonByCard()
        {
            // Before anything changes, the card number used here belongs to person 3 in the
            // fixture data.
            Assert.Equal(3, CacheMgr.GetPerson(0, 1234567890123).IdPerson);

            // The new card must be found through the lookup by card, on the server and in the
            // persons file on disk.
            Ok(Done(CacheMgr.SetPersonRFIDAsync(new SetPersonRFIDRequest { IdPerson = 4, NewRFID = 7770001112223 }, null)));
            Assert.Equal(4, CacheMgr.GetPerson(0, 7770001112223).IdPerson);
            Assert.Equal(7770001112223, Store.Data.Persons.Single(p => p.IdPerson == 4).RFID);
            Assert.Equal(7770001112223, Read(new CObjPersons()).Persons.Single(p => p.IdPerson == 4).RFID);

            Refused(Done(CacheMgr.SetPersonRFIDAsync(new SetPersonRFIDRequest { IdPerson = 99, NewRFID = 1 }, null)), ResultCodes.NotExists);
            // Neither id 99 nor card 1 matches anyone, so the lookup returns null.
            Assert.Null(CacheMgr.GetPerson(99, 1));

            // A person listed first whose card is set to -1 does not answer a lookup by another id.
            Ok(Done(CacheMgr.SetPersonRFIDAsync(new SetPersonRFIDRequest { IdPerson = 2, NewRFID = -1 }, null)));
            // Person 2 now carries card -1, and a lookup by id 3 must still return person 3 rather
            // than that earlier entry.
            Assert.Equal(3, CacheMgr.GetPerson(3).IdPerson);
            // Person 2 is given card 0 before the test ends.
            Ok(Done(CacheMgr.SetPersonRFIDAsync(new SetPersonRFIDRequest { IdPerson = 2, NewRFID = 0 }, null)));
        }

        [Fact]
        public void UnknownPersons_AreThoseReadSinceTheGivenTime()
        {
            // Only unknown card reads since From are returned. With the fixture data that is the
            // second entry alone.
            CacheRequest req = Done(CacheMgr.UnknownPersonsAsync(new UnknownPersonsRequest { From = 829995000 }, null));
            Ok(req);
            var reply = (UnknownPersonsReply)req.RequestReply;
            // RFIDs and Times are parallel lists. Each must hold exactly that one entry's card and
            // time.
            Assert.Equal(new List<long> { F.Data.UnknownPersons[1].RFID }, reply.RFIDs);
            Assert.Equal(new List<int> { F.Data.UnknownPersons[1].Time }, reply.Times);
        }

        [Fact]
        public void User_AddGetModDel_LinkAndUnlinkThePerson()
        {
            // User 1 is the account the fixture logged in with.
            CacheRequest get = Done(CacheMgr.GetUserAsync(new GetUserRequest { IdUser = 1 }, null));
            Ok(get);
            Assert.Equal("anna", ((GetUserReply)get.RequestReply).User.Login);

            // Creating a user for worker 4 must link person 4 to the new user id in the cache. The
            // server must keep the login and password under the fixture's client id.
            CacheRequest add = Done(CacheMgr.AddUserAsync(new AddUserRequest { IdWorker = 4, Login = "piotr", Password = "piotr123" }, null));
            Ok(add);
            int idUser = ((AddUserReply)add.RequestReply).IdUser;
            Assert.Equal(idUser, CacheMgr.GetPerson(4).IdUser);
            Assert.Equal("piotr123", Store.FindAccount(F.Data.ClientID, "piotr").Password);
            // An existing login is refused with USER_NotUniqLogin even though the worker is valid.
            Refused(Done(CacheMgr.AddUserAsync(new AddUserRequest { IdWorker = 4, Login = "anna", Password = "x" }, null)), ResultCodes.USER_NotUniqLogin);

            User user = ((GetUserReply)Done(CacheMgr.GetUserAsync(new GetUserRequest { IdUser = idUser }, null)).RequestReply).User;
            user.Name = "Piotr Jan";
            CacheRequest mod = Done(CacheMgr.ModUserAsync(new ModUserRequest { User = user }, null));
            Ok(mod);
            // Besides the request's own codes, the reply carries a separate result that must be
            // OK.
            Assert.Equal(EModUserResult.OK, ((ModUserReply)mod.RequestReply).Result);
            Assert.Equal("Piotr Jan", ((GetUserReply)Done(CacheMgr.GetUserAsync(new GetUserRequest { IdUser = idUser }, null)).RequestReply).User.Name);

            Ok(Done(CacheMgr.DelUserAsync(new DelUserRequest { IdUser = idUser }, null)));
            // Deleting the user unlinks the person, so IdUser becomes -1 both in the cache and in
            // the persons file. A later get or delete of that user is refused with USER_NotExists.
            Assert.Equal(-1, CacheMgr.GetPerson(4).IdUser);
            Assert.Equal(-1, Read(new CObjPersons()).Persons.Single(p => p.IdPerson == 4).IdUser);
            Refused(Done(CacheMgr.GetUserAsync(new GetUserRequest { IdUser = idUser }, null)), ResultCodes.USER_NotExists);
            Refused(Done(CacheMgr.DelUserAsync(new DelUserRequest { IdUser = idUser }, null)), ResultCodes.USER_NotExists);
        }

        [Fact]
        public void OrgUnit_AddModDel_ReachTheServer_TheCacheAndItsFile()
        {
            // The logged-in user's org unit id must equal the IdOwner of that account's user in
            // the fixture data.
            Assert.Equal(F.Data.Accounts.Single(a => a.User.Login == "anna").User.IdOwner, CacheMgr.GetIdOrgUnitLoggedUser());

            // In OrgUnit, IdOwner is the unit's own id and IdOwnerParent is its parent. The add
            // replies with the new IdOwner as a boxed int.
            CacheRequest add = Done(CacheMgr.AddOrgUnitsAsync(new OrgUnit { IdOwnerParent = 1, Name = "Oddział Gdańsk" }, null));
            Ok(add);
            int id = (int)add.RequestReply;
            CacheRequest get = Done(CacheMgr.GetOrgUnitsAsync(null));
            Ok(get);
            Assert.Contains(((CObjOrgUnits)get.RequestReply).OrgUnits, o => o.IdOwner == id && o.Name == "Oddział Gdańsk");

            // The modification sends the whole unit with the same id. A fresh GetOrgUnitsAsync and
            // the server's list must both show the new name.
            Ok(Done(CacheMgr.ModOrgUnitsAsync(new OrgUnit { IdOwner = id, IdOwnerParent = 1, Name = "Oddział Gdynia" }, null)));
            Assert.Contains(((CObjOrgUnits)Done(CacheMgr.GetOrgUnitsAsync(null)).RequestReply).OrgUnits, o => o.IdOwner == id && o.Name == "Oddział Gdynia");
            Assert.Equal("Oddział Gdynia", Store.Data.OrgUnits.Single(o => o.IdOwner == id).Name);

            Ok(Done(CacheMgr.DelOrgUnitsAsync(id, null)));
            Assert.DoesNotContain(((CObjOrgUnits)Done(CacheMgr.GetOrgUnitsAsync(null)).RequestReply).OrgUnits, o => o.IdOwner == id);
            // The deleted unit must be gone from the fetched list and from the org units file. A
            // second delete is refused with NotExists.
            Assert.DoesNotContain(Read(new CObjOrgUnits()).OrgUnits, o => o.IdOwner == id);
            Refused(Done(CacheMgr.DelOrgUnitsAsync(id, null)), ResultCodes.NotExists);
        }

        [Fact]
        public void CardFileSync_BringsAChangeMadeOnTheServer_IntoTheCacheAndItsFiles()
        {
            // Someone else changes a person and a vehicle on the server.
            Person person = Store.Select(Store.Data.Persons, p => p.IdPerson, new List<int> { 2 })[0].Clone();
            // These edits go straight into the server store, not through CacheMgr. The only way
            // they can reach the client is the background sync.
            person.LastName = "Nowak-Zmiana";
            Assert.True(Store.Mod(Store.Data.Persons, p => p.IdPerson, CardFiles.Persons, person));
            Vehicle vehicle = Store.Select(Store.Data.Vehicles, v => v.IdMeasureObject, new List<int> { 1 })[0].Clone();
            vehicle.RegistrationNr = "WA 00001";
            Assert.True(Store.Mod(Store.Data.Vehicles, v => v.IdMeasureObject, CardFiles.Vehicle, vehicle));

            // The background thread's CheckChanges (every 12 s) queues them; the updates apply and save them.
            Assert.True(F.WaitFor(() => CacheMgr.GetPerson(2).LastName == "Nowak-Zmiana" && CacheMgr.GetVehicle(1).RegistrationNr == "WA 00001", 45));
            // Each try reads fresh objects from disk, so this wait passes only once both changes
            // are saved to the files, which may happen after they show in memory.
            Assert.True(F.WaitFor(() =>
            {
                CObjPersons persons = new CObjPersons();
                CObjVehicles vehicles = new CObjVehicles();
                return persons.Read(CacheMgr.CacheDirClient) && persons.Persons.Single(p => p.IdPerson == 2).LastName == "Nowak-Zmiana"
                    && vehicles.Read(CacheMgr.CacheDirClient) && vehicles.Vehicles.Single(v => v.IdMeasureObject == 1).RegistrationNr == "WA 00001";
            }));
        }
    }
}

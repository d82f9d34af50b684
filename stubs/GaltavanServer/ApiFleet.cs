// Stand-in for the fleet server (see GaltavanServer.cs): its fleet requests — vehicles and their
// devices, device check, buzzer, fuel tank capacity, person photos and RFID cards, unknown RFID
// readings and users — answered from the data file. Writes change later reads and are recorded as
// card file changes, as the other writes are.
using System.Collections.Generic;
using System.Linq;

using DataObjects;
using Galtavan.Requests;
using Torlafen.DataTypes;

namespace GaltavanServer
{
    public partial class GaltavanServer
    {
        partial void RegisterFleetApi()
        {
            ServerData d = Store.Data;
            foreach (Person p in d.Persons) p.HavePhoto = d.PersonPhotos.ContainsKey(p.IdPerson);

            // Vehicles and devices
            On<AddVehicleAndDeviceRequest>((r, a) =>
            {
                if (Store.Select(d.Devices, x => x.IdDevice, null).Any(x => x.SerialNR == r.Dev.SerialNR))
                    return Refuse(RequestType.AddVehicleAndDevice, ResultCodes.DeviceExists);
                int idVehicle = Store.Add(d.Vehicles, x => x.IdMeasureObject, (x, id) => x.IdMeasureObject = id, CardFiles.Vehicle, r.Vehicle);
                lock (a.Vehicles) a.Vehicles.Add(idVehicle); // the user who adds a vehicle sees it
                r.Dev.IdMeasureObject = idVehicle;
                Store.Add(d.Devices, x => x.IdDevice, (x, id) => x.IdDevice = id, CardFiles.Devices, r.Dev);
                return new AddVehiclesAndDeviceReply { Vehicle = r.Vehicle, Dev = r.Dev };
            });
            On<ModVehicleRequest>((r, a) => Store.Mod(d.Vehicles, x => x.IdMeasureObject, CardFiles.Vehicle, r.Vehicle)
                ? new ModVehicleReply { Vehicle = r.Vehicle } : Refuse(RequestType.ModVehicle, ResultCodes.VehicleNotFound));
            On<DelVehicleRequest>((r, a) => Store.Del(d.Vehicles, x => x.IdMeasureObject, CardFiles.Vehicle, r.IdVehicle)
                ? new DelVehicleReply() : Refuse(RequestType.DelVehicle, ResultCodes.VehicleNotFound));
            On<ConnectDevice2CarRequest>((r, a) =>
            {
                Device dev = FindDevice(r.IdDevice);
                if (dev == null) return Refuse(RequestType.ConnectDevice, ResultCodes.DeviceNotExists);
                if (FindVehicle(r.IdVehicle) == null)
                    return Refuse(RequestType.ConnectDevice, ResultCodes.VehicleNotFound);
                if (dev.IdMeasureObject > 0 && dev.IdMeasureObject != r.IdVehicle)
                    return Refuse(RequestType.ConnectDevice, ResultCodes.DeviceConnectedToOtherCar);
                dev.IdMeasureObject = r.IdVehicle;
                Store.Mod(d.Devices, x => x.IdDevice, CardFiles.Devices, dev);
                return new ConnectDevice2CarReply { Dev = dev };
            });
            On<DisconnectDeviceRequest>((r, a) =>
            {
                Device dev = FindDevice(r.IdDevice);
                if (dev == null) return Refuse(RequestType.DisconnectDevice, ResultCodes.DeviceNotExists);
                dev.IdMeasureObject = -1;
                Store.Mod(d.Devices, x => x.IdDevice, CardFiles.Devices, dev);
                return new DisconnectDeviceReply { Dev = dev };
            });
            On<CheckDeviceRequest>((r, a) =>
            {
                string pin;
                lock (d.DevicePins)
                    if (!d.DevicePins.TryGetValue(r.SerialNR, out pin) || pin != r.DevicePin)
                        return Refuse(RequestType.CheckDevice, ResultCodes.DeviceNotExists);
                return new CheckDeviceReply();
            });
            On<GetBuzzerStateRequest>((r, a) =>
            {
                if (FindDevice(r.IdDevice) == null) return Refuse(RequestType.GetBuzzerState, ResultCodes.DeviceNotExists);
                BuzzerState state;
                lock (d.BuzzerStates) d.BuzzerStates.TryGetValue(r.IdDevice, out state);
                return new GetBuzzerStateReply { BuzzerState = state };
            });
            On<SetBuzzerStateRequest>((r, a) =>
            {
                if (FindDevice(r.IdDevice) == null) return Refuse(RequestType.SetBuzzerState, ResultCodes.DeviceNotExists);
                lock (d.BuzzerStates) d.BuzzerStates[r.IdDevice] = r.BuzzerState;
                return new SetBuzzerStateReply();
            });
            On<GetFuelCapacityRequest>((r, a) =>
            {
                if (FindVehicle(r.IdVehicle) == null)
                    return Refuse(RequestType.GetFuelCapacity, ResultCodes.VehicleNotFound);
                double capacity;
                lock (d.FuelCapacities) d.FuelCapacities.TryGetValue(r.IdVehicle, out capacity);
                return new GetFuelCapacityReply { Value = capacity };
            });

            // Persons: photos, RFID cards, unknown RFID readings
            On<GetPersonPhotoRequest>((r, a) =>
            {
                byte[] photo;
                lock (d.PersonPhotos) d.PersonPhotos.TryGetValue(r.IdPerson, out photo);
                return photo == null ? Refuse(RequestType.GetPersonPhoto, ResultCodes.NoPersonPhoto) : new GetPersonPhotoReply { Photo = photo };
            });
            On<SetPersonPhotoRequest>((r, a) =>
            {
                Person p = FindPerson(r.IdPerson);
                if (p == null) return Refuse(RequestType.SetPersonPhoto, ResultCodes.NotExists);
                lock (d.PersonPhotos)
                {
                    if (r.Photo == null) d.PersonPhotos.Remove(r.IdPerson);
                    else d.PersonPhotos[r.IdPerson] = r.Photo;
                }
                p.HavePhoto = r.Photo != null;
                Store.Mod(d.Persons, x => x.IdPerson, CardFiles.Persons, p);
                return new SetPersonPhotoReply();
            });
            On<SetPersonRFIDRequest>((r, a) =>
            {
                Person p = FindPerson(r.IdPerson);
                if (p == null) return Refuse(RequestType.SetPersonRFID, ResultCodes.NotExists);
                p.RFID = r.NewRFID;
                Store.Mod(d.Persons, x => x.IdPerson, CardFiles.Persons, p);
                return new SetPersonRFIDReply();
            });
            On<UnknownPersonsRequest>((r, a) =>
            {
                var reply = new UnknownPersonsReply();
                lock (d.UnknownPersons)
                    foreach (UnknownPerson u in d.UnknownPersons.Where(x => x.Time >= r.From))
                    {
                        reply.RFIDs.Add(u.RFID);
                        reply.Times.Add(u.Time);
                    }
                return reply;
            });

            // Users: each is a login (Account) of a person
            On<GetUserRequest>((r, a) =>
            {
                Account acc = FindUser(r.IdUser);
                return acc == null ? Refuse(RequestType.GetUser, ResultCodes.USER_NotExists) : new GetUserReply { User = acc.User.Clone() };
            });
            On<AddUserRequest>((r, a) =>
            {
                Person p = FindPerson(r.IdWorker);
                if (p == null) return Refuse(RequestType.AddUser, ResultCodes.NotExists);
                var acc = new Account { Password = r.Password };
                lock (d.Accounts)
                {
                    if (d.Accounts.Any(x => x.User.Login == r.Login)) return Refuse(RequestType.AddUser, ResultCodes.USER_NotUniqLogin);
                    acc.User = new User { IdUser = d.Accounts.Max(x => x.User.IdUser) + 1, IdOwner = p.IdOwner, IdPerson = p.IdPerson, Name = p.Name, LastName = p.LastName, Login = r.Login };
                    d.Accounts.Add(acc);
                }
                p.IdUser = acc.User.IdUser;
                Store.Mod(d.Persons, x => x.IdPerson, CardFiles.Persons, p);
                return new AddUserReply { IdUser = acc.User.IdUser };
            });
            On<ModUserRequest>((r, a) =>
            {
                Account acc = FindUser(r.User.IdUser);
                if (acc == null) return Refuse(RequestType.ModUser, ResultCodes.USER_NotExists);
                acc.User = r.User;
                return new ModUserReply { Result = EModUserResult.OK };
            });
            On<DelUserRequest>((r, a) =>
            {
                Account acc = FindUser(r.IdUser);
                if (acc == null) return Refuse(RequestType.DelUser, ResultCodes.USER_NotExists);
                lock (d.Accounts) d.Accounts.Remove(acc);
                Person p = FindPerson(acc.User.IdPerson);
                if (p != null)
                {
                    p.IdUser = -1;
                    Store.Mod(d.Persons, x => x.IdPerson, CardFiles.Persons, p);
                }
                return new DelUserReply();
            });
        }

        /// <summary>A copy of the vehicle with the id, or null.</summary>
        private Vehicle FindVehicle(int id)
        {
            return Store.Select(Store.Data.Vehicles, x => x.IdMeasureObject, new List<int> { id }).Select(x => x.Clone()).FirstOrDefault();
        }

        /// <summary>A copy of the device with the id, or null.</summary>
        private Device FindDevice(int id)
        {
            return Store.Select(Store.Data.Devices, x => x.IdDevice, new List<int> { id }).Select(x => x.Clone()).FirstOrDefault();
        }

        /// <summary>A copy of the person with the id, or null.</summary>
        private Person FindPerson(int id)
        {
            return Store.Select(Store.Data.Persons, x => x.IdPerson, new List<int> { id }).Select(x => x.Clone()).FirstOrDefault();
        }

        private Account FindUser(int idUser)
        {
            lock (Store.Data.Accounts) return Store.Data.Accounts.FirstOrDefault(x => x.User.IdUser == idUser);
        }
    }
}

/*
 * Holds the list of vehicles fitted with a tachograph and keeps their status current. The
 * constructor builds one TachoViewModel per tachograph vehicle from the cached vehicle list, in
 * VehicleComparer order. Start first applies statuses the web service has already cached, then
 * connects its web socket and, only if that succeeds, routes live statuses to
 * WebService_NewStatus. Stop detaches that handler, and Start must run again to resume updates.
 */
using AppsLibrary.Cache;
using AppsLibrary.Communication.MyCarWebService;
using DataObjects;
using MyCarWebAPIsrv.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MyCar.ViewModels
{
    public class TachoListViewModel : BaseViewModel
    {
        /// <summary>
        /// Read through MyCarWebService.Instance on every access rather than stored.
        /// </summary>
        IMyCarWebService WebService => MyCarWebService.Instance;

        public bool AnyTachoVehicles { get; private set; }
        public ObservableCollection<TachoViewModel> TachoVehicles { get; private set; } = new ObservableCollection<TachoViewModel>();

        public bool Started { get; private set; } = false;

        public TachoListViewModel()
        {
            var list = CacheMgr.GetVehicles().Vehicles;
            list.Sort(new VehicleComparer());

            foreach (var v in list)
            {
                if (v.HaveTacho)
                {
                    TachoVehicles.Add(new TachoViewModel(v));
                }
            }

            // Computed once; Start does nothing when no tachograph vehicles were found.
            AnyTachoVehicles = TachoVehicles.Any();
        }

        void ReadCachedStatus()
        {
            if (AnyTachoVehicles)
            {
                // czytanie danych z webservice
                foreach (var newTachoStatus in WebService.CachedTachoStatuses.Values)
                {
                    WebService_NewStatus(newTachoStatus);
                }
            }
        }

        public void UpdateAdresses(Dictionary<int, string> vehiclesAdresses)
        {
            foreach (TachoViewModel tacho in TachoVehicles)
            {
                // Vehicles missing from the dictionary keep their previous address.
                if (vehiclesAdresses.TryGetValue(tacho.IdVehicle, out string address))
                {
                    tacho.Address = address;
                }
            }

            OnPropertyChanged("TachoVehicles");
        }

        void WebService_NewStatus(WSTachoStatus newTachoStatus)
        {
            // Statuses for vehicles not in this list, such as ones without a tachograph, are
            // ignored.
            var tacho = TachoVehicles.FirstOrDefault(m => m.IdVehicle == newTachoStatus.IdVehicle);
            if (tacho != null)
            {
                tacho.Update(newTachoStatus);
                OnPropertyChanged("TachoVehicles");
            }
        }

        public async Task<bool> Start()
        {
            if (!Started)
            {
                if (AnyTachoVehicles)
                {
                    ReadCachedStatus();

                    Started = await WebService.ConnectToWebSocket();

                    if (Started)
                    {
                        // The assignment replaces any handler already set on the service rather
                        // than adding to it.
                        WebService.NewStatus = WebService_NewStatus;
                    }
                }
            }
            return Started;
        }

        public void Stop()
        {
            if (Started)
            {
                WebService.NewStatus = null;
                Started = false;
            }
        }

    }
}

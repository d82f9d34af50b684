/*
 * Represents one tachograph vehicle in the list, combining the vehicle name with the two card
 * slots of the latest WSTachoStatus. The Vehicle constructor creates a placeholder whose slots
 * start empty. Update later fills both TachoSlotViewModel instances and takes driver, state and
 * current state time from slot 1. Time reports how long ago the status was taken and is recomputed
 * on each read.
 */
using AppsLibrary.Cache;
using DataObjects;
using MyCarWebAPIsrv.API;
using System;
using Vehicle = DataObjects.Vehicle;

namespace MyCar.ViewModels
{
    public class TachoViewModel : BaseViewModel, IComparable<TachoViewModel>
    {
        /// <summary>
        /// Rest to Drive take the implicit values 0 to 3, which TachoSlotViewModel casts from the
        /// server's state number; Empty is set apart at 10.
        /// </summary>
        public enum ETachoStatus
        {
            Rest,
            Ready,
            Work,
            Drive,
            Empty = 10
        }

        public WSTachoStatus Model { get; private set; }
        public TachoSlotViewModel Slot1Model { get; set; } = new TachoSlotViewModel();
        public TachoSlotViewModel Slot2Model { get; set; } = new TachoSlotViewModel();
        public ETachoStatus State { get; private set; }

        public string VehicleName { get; set; }
        public string DriverName { get; set; }
        public string CurrentStateTime { get; set; }

        /// <summary>
        /// Computed from DateTime.Now, so the text only changes when the property is read again.
        /// </summary>
        public string Time
        {
            get
            {
                if (Model != null)
                {
                    TimeSpan uptime = DateTime.Now - Model.Time.ToLocalTime();
                    return string.Format("Dane pobrane {0} temu", GetTimeFormat(uptime));
                }
                return "-";
            }
        }
        public string Address { get; set; }
        public int IdVehicle { get; set; }

        public bool Initialized { get; set; } = false;

        public TachoViewModel(WSTachoStatus model)
        {
            Update(model);
        }

        public TachoViewModel(Vehicle vehicle)
        {
            IdVehicle = vehicle.IdMeasureObject;

            if (vehicle != null)
            {
                VehicleName = vehicle.UniqName;
            }
            else
            {
                VehicleName = "-";
            }

            DriverName = "Trwa pobieranie danych";

            // The slots are still empty here, so the placeholder starts in the Empty state with
            // "-" as the current time until Update runs.
            State = Slot1Model.State;
            CurrentStateTime = Slot1Model.CurrentStateTime;
        }

        public void Update(WSTachoStatus model)
        {
            Model = model;
            IdVehicle = model.IdVehicle;
            Slot1Model.Update(model.Slot1);
            Slot2Model.Update(model.Slot2);

            Vehicle v = CacheMgr.GetVehicle(model.IdVehicle);
            if (v != null)
            {
                VehicleName = v.UniqName;
            }
            else
            {
                VehicleName = "-";
            }

            // An empty slot 1 is shown as no card, even if slot 2 holds one.
            if (Slot1Model.IsEmpty)
            {
                DriverName = "Brak karty w tachografie";
            }
            else
            {
                DriverName = Slot1Model.DriverName;
            }
            
            State = Slot1Model.State;
            CurrentStateTime = Slot1Model.CurrentStateTime;
            // Marks that real status data has been applied at least once, unlike the placeholder
            // built from a Vehicle.
            Initialized = true;
            OnPropertyChanged("Model");
        }

        public static string GetTimeFormat(TimeSpan time)
        {
            if (time.TotalHours > 24)
            {
                return string.Format("{0:%d} d {0:%h} h", time);
            }

            if (time.TotalMinutes > 60)
            {
                return string.Format("{0}:{1:mm} h", (int)time.TotalHours, time);
            }

            // Adds a seconds branch that the slot formatter lacks: 45 seconds gives "45 sek" and 5
            // minutes gives "5 min".
            if (time.TotalSeconds > 60)
            {
                return string.Format("{0} min", (int)time.TotalMinutes);
            }

            return string.Format("{0:%s} sek", time);
        }

        public int CompareTo(TachoViewModel other)
        {
            // Uses the culture-sensitive string.CompareTo, unlike the invariant, case-insensitive
            // compare in VehicleComparer.
            return VehicleName.CompareTo(other.VehicleName);
        }
    }
}

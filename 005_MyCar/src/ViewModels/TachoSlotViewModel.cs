/*
 * Turns one tachograph card slot's raw data into display strings. Update stores the model and
 * falls back to SetEmpty when there is no card. Otherwise it resolves the driver name from cached
 * person records, formats each time value through GetTimeFormat, GetDayTimeFormat, GetFullDayCount
 * or GetDateFormat, and then picks CurrentStateTime for the current state. Each update ends with a
 * single change notification for Model rather than one per field, and both constructors go through
 * Update.
 */
using AppsLibrary.Cache;
using DataObjects;
using MyCarWebAPIsrv.API;
using System;

namespace MyCar.ViewModels
{
    public class TachoSlotViewModel : BaseViewModel
    {
        public WSTachoSlotDetails Model { get; set; }

        public string IDCard { get; set; }
        public string StateName { get; set; }

        public TachoViewModel.ETachoStatus State { get; set; } = TachoViewModel.ETachoStatus.Empty;
        public bool IsEmpty { get; set; } = true;

        /// <summary>
        /// The Act_, Rest_, Work_ and DayTime_ properties hold already formatted text, not numbers;
        /// Update fills them from seconds or day counts in the model.
        /// </summary>
        public string Act_2Weeks { get; set; }
        public string Act_45h { get; set; }
        public string Act_DayMax10h { get; set; }
        public string Act_DayMax9h { get; set; }
        public string Act_DaysInWeek { get; set; }
        public string Act_DaysOver9h { get; set; }
        public string DayTime_Drive { get; set; }
        public string DayTime_Ready { get; set; }
        public string DayTime_Rest { get; set; }
        public string DayTime_Work { get; set; }
        public string DayTime_DriveDetails { get; set; }
        public string DayTime_ReadyDetails { get; set; }
        public string DayTime_RestDetails { get; set; }
        public string DayTime_WorkDetails { get; set; }
        public string Recommended_Rest11h { get; set; }
        public string Recommended_Rest9h { get; set; }
        public string Rest_11hToday { get; set; }
        public string Rest_2Weeks { get; set; }
        public string Rest_45min { get; set; }
        public string Rest_9hToday { get; set; }
        public string Rest_PrevWeek { get; set; }
        public string Rest_Week { get; set; }
        public string StartDay { get; set; }
        public string Work_13h { get; set; }
        public string Work_15h { get; set; }
        public string Work_6h { get; set; }
        public string Work_Weekly { get; set; }

        public string CurrentStateTime { get; set; }
        public string DriverName { get; set; }

        /// <summary>
        /// Negative seconds mean no value and show "-"; zero or more is formatted as a duration, so
        /// 0 gives "0 min".
        /// </summary>
        public string GetTimeFormat(int seconds)
        {
            if (seconds < 0)
            {
                return "-";
            }

            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            return GetTimeFormat(ts);
        }

        public string GetTimeFormat(TimeSpan time)
        {
            // Worked examples: 25 h 10 min gives "1 d 1 h"; 90 min gives "1:30 h", with the
            // minutes taken from the mm component; exactly 60 min is not over 60 and gives "60
            // min"; exactly 24 h falls to the second branch as "24:00 h".
            if (time.TotalHours > 24)
            {
                return string.Format("{0:%d} d {0:%h} h", time);
            }

            if (time.TotalMinutes > 60)
            {
                return string.Format("{0}:{1:mm} h", (int)time.TotalHours, time);
            }

            return string.Format("{0} min", (int)time.TotalMinutes);
        }

        /// <summary>
        /// Used for fields that count days rather than seconds: 3 gives "3 d" and a negative count
        /// gives "-".
        /// </summary>
        public string GetFullDayCount(int days)
        {
            if (days >= 0)
            {
                return days.ToString() + " d";
            }
            return "-";
        }


        /// <summary>
        /// Short clock form for the details fields: 5400 seconds gives "01:30", while zero or
        /// negative gives the fixed "Brak" text instead of a time.
        /// </summary>
        public string GetDayTimeFormat(int seconds)
        {
            if (seconds > 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(seconds);
                return ts.ToString("hh\\:mm");
            }
            return "Brak";
        }
        private string GetDateFormat(DateTime date)
        {
            // A default DateTime is treated as no date; any other date is shown in local time with
            // the current culture's month abbreviation.
            if (date == default(DateTime))
            {
                return "-";
            }

            return date.ToLocalTime().ToString("HH:mm, dd MMM");
        }

        public void Update(WSTachoSlotDetails model)
        {
            Model = model;

            // A card id of zero or less counts as no card, the same as a missing model.
            IsEmpty = model == null || model.IDCard <= 0;

            if (IsEmpty)
            {
                SetEmpty();
                return;
            }

            if (model.IDCard > 0)
            {
                // Looks the card up in the cached person records; when no person matches, the card
                // number itself is shown as the driver name.
                Person p = CacheMgr.GetPerson(0, model.IDCard );
                if (p != null)
                {
                    DriverName = p.ToString();
                }
                else
                {
                    DriverName = model.IDCard.ToString();
                }

                IDCard = "Karta " + model.IDCard.ToString();
            }
            else
            {
                IDCard = "-";
                DriverName = "";
            }

            StartDay = GetDateFormat(model.StartDay);
            Recommended_Rest9h = GetDateFormat(model.Recommended_Rest9h);
            Recommended_Rest11h = GetDateFormat(model.Recommended_Rest11h);


            // The raw state number is cast straight to ETachoStatus, so the server's 0 to 3 must
            // mean Rest, Ready, Work and Drive. The number 10 shows "Empty", and any other number
            // shows "-" as the state name.
            State = (TachoViewModel.ETachoStatus)model.State;
            StateName = GetStateName(State);

            DayTime_DriveDetails = GetDayTimeFormat(model.DayTime_Drive);
            DayTime_ReadyDetails = GetDayTimeFormat(model.DayTime_Ready);
            DayTime_RestDetails = GetDayTimeFormat(model.DayTime_Rest);
            DayTime_WorkDetails = GetDayTimeFormat(model.DayTime_Work);


            DayTime_Drive = GetTimeFormat(model.DayTime_Drive);
            DayTime_Ready = GetTimeFormat(model.DayTime_Ready);
            DayTime_Rest = GetTimeFormat(model.DayTime_Rest);
            DayTime_Work = GetTimeFormat(model.DayTime_Work);

            Act_2Weeks = GetTimeFormat(model.Act_2Weeks);
            Act_45h = GetTimeFormat(model.Act_45h);
            Act_DayMax10h = GetTimeFormat(model.Act_DayMax10h);
            Act_DayMax9h = GetTimeFormat(model.Act_DayMax9h);

            Act_DaysInWeek = GetFullDayCount(model.Act_DaysInWeek);
            Act_DaysOver9h = GetFullDayCount(model.Act_DaysOver9h);
            Rest_11hToday = GetTimeFormat(model.Rest_11hToday);
            Rest_2Weeks = GetTimeFormat(model.Rest_2Weeks);
            Rest_45min = GetTimeFormat(model.Rest_45min);
            Rest_9hToday = GetTimeFormat(model.Rest_9hToday);
            Rest_PrevWeek = GetTimeFormat(model.Rest_PrevWeek);
            Rest_Week = GetFullDayCount(model.Rest_Week);

            Work_13h = GetTimeFormat(model.Work_13h);
            Work_15h = GetTimeFormat(model.Work_15h);
            Work_6h = GetTimeFormat(model.Work_6h);
            Work_Weekly = GetTimeFormat(model.Work_Weekly);

            // Must come after the DayTime_ strings are built, because CurrentStateTime reuses the
            // one matching the current state; Empty and unknown states show "-".
            switch (State)
            {
                case TachoViewModel.ETachoStatus.Drive:
                    CurrentStateTime = DayTime_Drive;
                    break;
                case TachoViewModel.ETachoStatus.Rest:
                    CurrentStateTime = DayTime_Rest;
                    break;
                case TachoViewModel.ETachoStatus.Work:
                    CurrentStateTime = DayTime_Work;
                    break;
                case TachoViewModel.ETachoStatus.Ready:
                    CurrentStateTime = DayTime_Ready;
                    break;
                default:
                    CurrentStateTime = "-";
                    break;
            }

            // Only "Model" is announced; the individual string properties are not notified by name
            // here.
            OnPropertyChanged("Model");
        }

        string GetStateName(TachoViewModel.ETachoStatus status)
        {
            switch (status)
            {
                case TachoViewModel.ETachoStatus.Drive:
                    return "Jazda";
                case TachoViewModel.ETachoStatus.Rest:
                    return "Odpoczynek";
                case TachoViewModel.ETachoStatus.Work:
                    return "Praca";
                case TachoViewModel.ETachoStatus.Ready:
                    return "Dyspozycyjność";
                case TachoViewModel.ETachoStatus.Empty:
                    return "Empty";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Resets every display string to "-" and the state to Empty, which the parameterless
        /// constructor relies on through Update(null).
        /// </summary>
        private void SetEmpty()
        {
            IsEmpty = true;

            State = TachoViewModel.ETachoStatus.Empty;
            StateName = GetStateName(State);
            IDCard = DriverName = StartDay = Recommended_Rest9h = Recommended_Rest11h = DayTime_Drive = DayTime_Ready = DayTime_Rest = DayTime_Work =
            DayTime_DriveDetails = DayTime_ReadyDetails = DayTime_RestDetails = DayTime_WorkDetails = Act_2Weeks = Act_45h =
            Act_DayMax10h = Act_DayMax9h = Act_DaysInWeek = Act_DaysOver9h = Rest_11hToday = Rest_2Weeks = Rest_45min = Rest_9hToday = Rest_PrevWeek = Rest_Week = 
            Work_13h = Work_15h = Work_6h = Work_Weekly = CurrentStateTime ="-";

            OnPropertyChanged("Model");
        }

        public TachoSlotViewModel()
        {
            Update(null);
        }

        public TachoSlotViewModel(WSTachoSlotDetails model)
        {
            Update(model);
        }


    }
}

/*
 * Tracks one vehicle's short status and its start/stop notification (alarm) mode, and pushes each
 * change to an IVehicleState listener. Setting VehicleID runs the startup chain: placeholder
 * state, an async short-status request, then an async alarm request, and finally Start. Start
 * subscribes to CacheMgr.StatusRefreshEvent and runs a one-second timer that reports the time
 * since the last ignition change. Every VehState or AlarmState assignment re-runs
 * ManageTimerInterval, which picks a 15 s or 60 s alarm poll or stops polling. FullVehicleStateMgr
 * repeats the chain for FullStatus without timers or alarm handling.
 */
using DataObjects;
using System;
using System.Timers;

using FentaTo.Log;
using Log = FentaTo.Log;
using AppsLibrary.Communication.MyCarWebService;

namespace AppsLibrary.Cache
{

    public class VehicleStateMgr
    {
        /// <summary>
        /// UI callbacks. VehicleStateTimerChanged is called from UpdateTimer's Elapsed handler,
        /// which System.Timers.Timer runs on a thread-pool thread when no SynchronizingObject is
        /// set, so implementations must switch to the UI thread themselves.
        /// </summary>
        public interface IVehicleState
        {
            void VehicleStateChanged(DateTime updateTime, ShortStatus newStatus);

            void AlarmStateChanged(StartStopNotifyState newAlarmState);// callback(s)
            void VehicleStateTimerChanged(string formattedTimer);

            void MessageReceved(string message); // for Snackbar informations
            /// <summary>
            /// lastAction is the request method in LastAction when the error occurred, so invoking
            /// it repeats that request.
            /// </summary>
            void ErrorMessageReceved(String message, Action lastAction); // for Snackbar errors
            void ShowIndicator();
            void HideIndicator();
        }
        /// <summary>
        /// Alarm poll periods in milliseconds, chosen by ManageTimerInterval. They are static and
        /// public, so a change affects every instance the next time that method runs.
        /// </summary>
        static public double ShortInterval = 15000;
        static public double LongInterval = 60000;
        /// <summary>
        /// Receives every state and UI callback; the property setters call it without a null check,
        /// so the constructor must get a non-null instance.
        /// </summary>
        private IVehicleState StatusUpdated;
        /// <summary>
        /// Most recently issued request method, handed to ErrorMessageReceved for a retry; each
        /// alarm poll in CheckAlarmState overwrites it.
        /// </summary>
        private Action LastAction;
        private String LogPrefix = "@App";

        private bool Initialized = false;
        /// <summary>
        /// Guards Start and Stop so the refresh handler is subscribed at most once; a second
        /// subscription would deliver each refresh twice.
        /// </summary>
        private bool Started = false;

        /// <summary>
        /// Ticks every second to refresh the elapsed-time text; it runs only between Start and
        /// Stop.
        /// </summary>
        private System.Timers.Timer UpdateTimer = new System.Timers.Timer(1000);
        /// <summary>
        /// Polls the alarm mode; its interval and running state are set by ManageTimerInterval, not
        /// by Start.
        /// </summary>
        private System.Timers.Timer CheckAlarmStateTimer = new System.Timers.Timer(LongInterval);

        private int IdVehicle;
        private ShortStatus CurrentVehicleState;
        private StartStopNotifyState CurrentStartStopNotifyState;

        public ShortStatus VehState
        {
            get { return CurrentVehicleState; }
            // Assigning always notifies the listener, with the MyCar Time field converted to local
            // time, and then re-evaluates alarm polling, even when the value is unchanged; callers
            // compare Time first to avoid redundant callbacks.
            private set
            {
                CurrentVehicleState = value;
                Log.Logs.Log(Log.Logs.LogLevel.Information, LogPrefix + "###$ VehState changed to " + CurrentVehicleState);
                StatusUpdated.VehicleStateChanged(DataObjects.Tools.FromMyCarTime(CurrentVehicleState.Time).ToLocalTime(), CurrentVehicleState);
                ManageTimerInterval();
            }
        }

        public StartStopNotifyState AlarmState
        {
            get { return CurrentStartStopNotifyState; }
            // Same pattern as VehState: notify, then re-run ManageTimerInterval.
            // CheckAlarmStateComplete assigns only on a real change.
            private set
            {
                CurrentStartStopNotifyState = value;
                Log.Logs.Log(Log.Logs.LogLevel.Information, LogPrefix + "###$ AlarmState changed to " + CurrentStartStopNotifyState);
                StatusUpdated.AlarmStateChanged(CurrentStartStopNotifyState);
                ManageTimerInterval();
            }
        }

        public double CheckAlarmStateTimerInterval
        {
            get { return CheckAlarmStateTimer.Interval; }
            // Does nothing when the interval is unchanged. A running timer is stopped, given the
            // new interval and restarted, so the countdown begins anew, and an immediate
            // CheckAlarmState is sent instead of waiting a full period; a stopped timer just keeps
            // the value for its next Start.
            private set
            {
                if (CheckAlarmStateTimer.Interval != value)
                {
                    if (CheckAlarmStateTimer.Enabled)
                    {
                        CheckAlarmStateTimer.Stop();
                        CheckAlarmStateTimer.Interval = value;
                        CheckAlarmStateTimer.Start();
                        CheckAlarmState();
                    }
                    else
                        CheckAlarmStateTimer.Interval = value;

                    Log.Logs.Log(Log.Logs.LogLevel.Information, LogPrefix + "TimerInterval changed to " + value);
                }
            }
        }

        public int VehicleID
        {
            get { return IdVehicle; }
            // Switching vehicles stops live updates, resets to placeholders and restarts the
            // request chain; Start is called again from the completion handlers, not here.
            set
            {
                Stop();
                IdVehicle = value;
                Initialized = false;
                Initialize();
                Log.Logs.Log(Log.Logs.LogLevel.Information, LogPrefix + "IdVehicle changed to " + value);
            }
        }

        /// <summary>
        /// Only stores the id and listener and wires the timer handlers; both timers stay disabled
        /// and no status request is sent until VehicleID is assigned.
        /// </summary>
        public VehicleStateMgr(int idVehicle, IVehicleState statusUpdated)
        {
            IdVehicle = idVehicle;
            StatusUpdated = statusUpdated;

            UpdateTimer.Enabled = false;
            UpdateTimer.Elapsed += UpdateTimer_Elapsed;

            CheckAlarmStateTimer.Enabled = false;
            CheckAlarmStateTimer.Elapsed += CheckAlarmStateTimer_Elapsed;
        }

        /// <summary>
        /// SetStatusTimerOn(true) turns on the cache's status timer; StatusRefreshEvent reaches
        /// UpdateState_Event. The alarm timer is not started here.
        /// </summary>
        public void Start()
        {
            if (Started) return;
            UpdateTimer.Start();
            CacheMgr.StatusRefreshEvent += UpdateState_Event;

            CacheMgr.SetStatusTimerOn(true);
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "VehicleStateManager Started.");
            Started = true;
        }

        /// <summary>
        /// Returns early when not started, leaving the alarm timer as it is.
        /// </summary>
        public void Stop()
        {
            if (!Started) return;
            UpdateTimer.Stop();
            CheckAlarmStateTimer.Stop();
            CacheMgr.StatusRefreshEvent -= UpdateState_Event;

            CacheMgr.SetStatusTimerOn(false);
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "VehicleStateManager Stopped.");
            Started = false;
        }

        /// <summary>
        /// Placeholder values: -1 in Voltage, Speed, Rotation and Fuel, and "--:--:--" for the
        /// timer text. Assigning AlarmState = Unknown makes ManageTimerInterval select the 15 s
        /// poll and, if the alarm timer was off, start it with an immediate check.
        /// </summary>
        private void SetDefaultState()
        {
            VehState = new ShortStatus() { Voltage = -1, Speed = -1, Rotation = -1, Fuel = -1 };
            StatusUpdated.VehicleStateTimerChanged("--:--:--");
            AlarmState = StartStopNotifyState.Unknown;
        }

        private void CheckAlarmStateTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            CheckAlarmState();
        }

        /// <summary>
        /// Sends Unknown as the requested state, the same call GetNewAlarmState makes, and handles
        /// the reply in CheckAlarmStateComplete.
        /// </summary>
        private void CheckAlarmState()
        {
            CacheMgr.StartStopNotifyAsync(IdVehicle, StartStopNotifyState.Unknown, CheckAlarmStateComplete);
            LastAction = CheckAlarmState;
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "CheckAlarmState request");
        }

        /// <summary>
        /// Background poll result: timeouts and error codes are only logged, with no message to the
        /// user. AlarmState is assigned only when ActualState differs, so an unchanged poll causes
        /// no callback and no interval change.
        /// </summary>
        private void CheckAlarmStateComplete(Request request)
        {
            CacheRequest chr = (CacheRequest)request;
            if (request.RequestResult == ReqResult.Timeout)
            {
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "CheckAlarmStateComplete result " + ReqResult.Timeout);
            }
            else if (request.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                Galtavan.Requests.StartStopNotifyReply str = (Galtavan.Requests.StartStopNotifyReply)chr.RequestReply;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "CheckAlarmStateComplete result " + Galtavan.Requests.ResultCodes.Ok + " - ActualState = " + str.ActualState);
                if (AlarmState != str.ActualState)
                {
                    AlarmState = str.ActualState;
                }
            }
            else
            {
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "CheckAlarmStateComplete result " + chr.ResultCode);
            }
        }

        /// <summary>
        /// Toggles the notify mode: an active NotifySTART or NotifySTOP is turned off, and Disabled
        /// is turned on according to motion, with NotifySTART for a Stopped vehicle and NotifySTOP
        /// for one in Move. Any other vehicle state shows a message and sends nothing.
        /// </summary>
        public void ChangeAlarmState()
        {
            StartStopNotifyState RequestState = StartStopNotifyState.Unknown;
            switch (CurrentStartStopNotifyState)
            {
                case StartStopNotifyState.NotifySTART:
                case StartStopNotifyState.NotifySTOP:
                    RequestState = StartStopNotifyState.Disabled;
                    break;
                case StartStopNotifyState.Disabled:
                    switch (CurrentVehicleState.State)
                    {
                        case VehicleState.Stopped:
                            RequestState = StartStopNotifyState.NotifySTART;
                            break;
                        case VehicleState.Move:
                            RequestState = StartStopNotifyState.NotifySTOP;
                            break;
                        default:
                            StatusUpdated.MessageReceved("Nie można włączyć alarmu, ponieważ pojazd jest nieaktywny.");
                            return;
                    }
                    break;
            }

            // RequestState stays Unknown when the current alarm state is Unknown or any value the
            // switch does not list, and then no request is sent.
            if (RequestState != StartStopNotifyState.Unknown)
            {
                CacheMgr.StartStopNotifyAsync(IdVehicle, RequestState, ChangeAlarmStateComplete);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "###$ ButtonSMS click. Change alarm to " + RequestState + " request (Current state - " + CurrentStartStopNotifyState + ")");
                LastAction = ChangeAlarmState;
                StatusUpdated.ShowIndicator();
            }
        }

        /// <summary>
        /// On success it writes the field and calls AlarmStateChanged directly, bypassing the
        /// AlarmState setter, so ManageTimerInterval is not re-run. A later poll reporting the same
        /// state leaves it alone too, so the poll rate is next re-evaluated on a VehState
        /// assignment. Failures show an error with LastAction for retry.
        /// </summary>
        private void ChangeAlarmStateComplete(Request request)
        {
            StatusUpdated.HideIndicator();
            CacheRequest chr = (CacheRequest)request;
            if (request.RequestResult == ReqResult.Timeout)
            {
                StatusUpdated.ErrorMessageReceved(ReqResult.Timeout.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "ChangeAlarmStateComplete result " + ReqResult.Timeout);
            }
            else if (request.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                Galtavan.Requests.StartStopNotifyReply str = (Galtavan.Requests.StartStopNotifyReply)chr.RequestReply;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "ChangeAlarmStateComplete result " + Galtavan.Requests.ResultCodes.Ok + " - ActualState = " + str.ActualState);
                CurrentStartStopNotifyState = str.ActualState;
                StatusUpdated.AlarmStateChanged(CurrentStartStopNotifyState);
            }
            else
            {
                StatusUpdated.ErrorMessageReceved(chr.ResultCode.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "ChangeAlarmStateComplete result " + chr.ResultCode);
            }
        }

        /// <summary>
        /// StatusRefreshEvent can carry any vehicle id, and other ids are ignored. The cached short
        /// status is assigned only when its Time differs, so repeated refreshes of one sample do
        /// not re-notify the listener.
        /// </summary>
        private void UpdateState_Event(int idVehicle)
        {
            if (idVehicle != IdVehicle)
            {
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "Incorrect idVehicle (" + idVehicle + ")");
                return;
            }
            ShortStatus refreshedVehicleState = CacheMgr.GetShortStatus();
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "###$ NewVehicleState form CacheEvent \n" + refreshedVehicleState);
            if (VehState.Time != refreshedVehicleState.Time)
            {
                VehState = refreshedVehicleState;
            }
        }

        /// <summary>
        /// Chooses the alarm poll rate. It uses 15 s when the alarm is Unknown, when NotifySTART is
        /// set while the vehicle is in Move, or when NotifySTOP is set while it is Stopped. Other
        /// NotifySTART/NotifySTOP cases get 60 s, and any other state, such as Disabled, stops
        /// polling. Example: NotifySTOP on a moving vehicle gives 60 s. A timer that was off starts
        /// with an immediate check.
        /// </summary>
        private void ManageTimerInterval()
        {
            if ((AlarmState == StartStopNotifyState.Unknown) ||
                (AlarmState == StartStopNotifyState.NotifySTART && VehState.State == VehicleState.Move) ||
                (AlarmState == StartStopNotifyState.NotifySTOP && VehState.State == VehicleState.Stopped))
            {
                CheckAlarmStateTimerInterval = ShortInterval;
                if (!CheckAlarmStateTimer.Enabled)
                {
                    CheckAlarmStateTimer.Start();
                    CheckAlarmState();
                }
            }
            else if (AlarmState == StartStopNotifyState.NotifySTART || AlarmState == StartStopNotifyState.NotifySTOP)
            {
                CheckAlarmStateTimerInterval = LongInterval;
                if (!CheckAlarmStateTimer.Enabled)
                {
                    CheckAlarmStateTimer.Start();
                    CheckAlarmState();
                }
            }
            else if (CheckAlarmStateTimer.Enabled)
                CheckAlarmStateTimer.Stop();
        }

        /// <summary>
        /// Subtracts the ignition-change time from the current time in MyCar units; TimerFormat
        /// treats the difference as seconds. An IgnChTime of -1 shows "..." instead.
        /// </summary>
        private void UpdateTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            int actualTime = DataObjects.Tools.ToMyCarTime(DateTime.Now.ToUniversalTime());
            StatusUpdated.VehicleStateTimerChanged(CurrentVehicleState.IgnChTime == -1 ? "..." : TimerFormat(actualTime - CurrentVehicleState.IgnChTime));
        }

        /// <summary>
        /// Below 100 hours it prints HH:MM:SS, from 100 hours days plus HH:MM, and from 100 days
        /// days plus hours with a "g" suffix. Examples: 3725 gives 01:02:05; 360000 (100 h) gives
        /// 4d04:00; 8640000 (2400 h) gives 100d00g.
        /// </summary>
        private string TimerFormat(int time)
        {
            int hours = time / 3600;
            int minutes = (time % 3600) / 60;
            if (hours > 99)
            {
                int days = hours / 24;
                hours = hours % 24;
                if (days > 99)
                    return string.Format("{0}d{1:00}g", days, Math.Abs(hours));
                else
                    return string.Format("{0}d{1:00}:{2:00}", days, Math.Abs(hours), Math.Abs(minutes));
            }
            else
            {
                int seconds = (time % 3600) % 60;
                // Math.Abs strips the sign from the trailing fields when the difference is
                // negative; only the leading field can keep one.
                return string.Format("{0:00}:{1:00}:{2:00}", hours, Math.Abs(minutes), Math.Abs(seconds));
            }
        }

        /// <summary>
        /// Placeholders come first, so the listener has values to show while the status request is
        /// pending.
        /// </summary>
        private void Initialize()
        {
            SetDefaultState();
            GetNewVehicleState();
        }

        /// <summary>
        /// First step of the startup chain. On success the indicator shown here stays up through
        /// GetNewAlarmState, and the completion that ends the chain hides it.
        /// </summary>
        private void GetNewVehicleState()
        {

            LastAction = GetNewVehicleState;
            CacheMgr.GetShortStatusAsync(IdVehicle, GetNewVehicleStateComplete);
            StatusUpdated.ShowIndicator();
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleState request");
        }

        /// <summary>
        /// On failure it hides the indicator, reports the error with a retry action and still calls
        /// Start, so live refresh events can fill in the state. On success it assigns VehState and
        /// chains the alarm request, leaving Start to GetNewAlarmStateComplete.
        /// </summary>
        private void GetNewVehicleStateComplete(Request request)
        {
            CacheRequest chr = (CacheRequest)request;
            if (chr.RequestResult == ReqResult.Timeout)
            {
                StatusUpdated.HideIndicator();
                StatusUpdated.ErrorMessageReceved(ReqResult.Timeout.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result " + ReqResult.Timeout);
                Start();
            }
            else if (chr.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                VehState = (ShortStatus)chr.RequestReply;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result \n" + VehState);
                GetNewAlarmState();
            }
            else
            {
                StatusUpdated.HideIndicator();
                StatusUpdated.ErrorMessageReceved(chr.ResultCode.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result " + chr.ResultCode);
                Start();
            }
        }

        private void GetNewAlarmState()
        {  // shall not be called parallel with GetNewVehicleState
            LastAction = GetNewAlarmState;
            CacheMgr.StartStopNotifyAsync(IdVehicle, StartStopNotifyState.Unknown, GetNewAlarmStateComplete);
            StatusUpdated.ShowIndicator();
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewAlarmState request");
        }

        /// <summary>
        /// Ends the chain: whatever the outcome, it calls Start and hides the indicator;
        /// Initialized becomes true only on success.
        /// </summary>
        private void GetNewAlarmStateComplete(Request request)
        {
            CacheRequest chr = (CacheRequest)request;
            if (chr.RequestResult == ReqResult.Timeout)
            {
                StatusUpdated.ErrorMessageReceved(ReqResult.Timeout.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewAlarmStateComplete result " + ReqResult.Timeout);
            }
            else if (chr.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                Galtavan.Requests.StartStopNotifyReply str = (Galtavan.Requests.StartStopNotifyReply)chr.RequestReply;
                AlarmState = str.ActualState;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewAlarmStateComplete result " + Galtavan.Requests.ResultCodes.Ok + " - ActualState = " + AlarmState);
                Initialized = true;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, "VehicleStateManager Initialized.");
            }
            else
            {
                StatusUpdated.ErrorMessageReceved(chr.ResultCode.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewAlarmStateComplete result " + chr.ResultCode);
            }
            Start();
            StatusUpdated.HideIndicator();
        }
    }



    /// <summary>
    /// Same startup chain and live-refresh handling as VehicleStateMgr, but for FullStatus, read
    /// from a CObjStatus reply, with one request, no timers and no alarm handling.
    /// </summary>
    public class FullVehicleStateMgr
    {
        public interface IFullVehicleState
        {
            void FullVehicleStateChanged(DateTime updateTime, FullStatus newStatus);

            void ErrorMessageReceved(String message, Action lastAction); // for Snackbar errors
            void ShowIndicator();
            void HideIndicator();
        }

        private IFullVehicleState StatusUpdated;
        private Action LastAction;
        private readonly String LogPrefix = "@App";

        private bool Initialized = false;
        private bool Started = false;

        private int IdVehicle;
        private FullStatus CurrentVehicleState;

        public FullStatus VehState
        {
            get { return CurrentVehicleState; }
            // Assigning always notifies the listener with the status Time converted to local time;
            // there is no interval logic here.
            private set
            {
                CurrentVehicleState = value;
                StatusUpdated.FullVehicleStateChanged(DataObjects.Tools.FromMyCarTime(CurrentVehicleState.Time).ToLocalTime(), CurrentVehicleState);
            }
        }

        public int VehicleID
        {
            get { return IdVehicle; }
            // Stops refresh, resets to an empty FullStatus and requests the new vehicle's status;
            // Start runs from the completion handler.
            set
            {
                Stop();
                IdVehicle = value;
                Initialized = false;
                Initialize();
            }
        }


        public FullVehicleStateMgr(int idVehicle, IFullVehicleState statusUpdated)
        {
            IdVehicle = idVehicle;
            StatusUpdated = statusUpdated;
        }

        /// <summary>
        /// The Started flag keeps the refresh handler subscribed only once.
        /// </summary>
        public void Start()
        {
            if (Started) return;
            CacheMgr.StatusRefreshEvent += UpdateState_Event;

            CacheMgr.SetStatusTimerOn(true);
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "VehicleStateManager Started.");
            Started = true;
        }

        public void Stop()
        {
            if (!Started) return;
            CacheMgr.StatusRefreshEvent -= UpdateState_Event;

            CacheMgr.SetStatusTimerOn(false);
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "VehicleStateManager Stopped.");
            Started = false;
        }

        /// <summary>
        /// The empty FullStatus goes to the listener immediately, so the setter converts its
        /// default Time value.
        /// </summary>
        private void SetDefaultState()
        {
            VehState = new FullStatus() {  };
        }

        /// <summary>
        /// Ignores refreshes for other vehicle ids and reassigns only when Time changed; the full
        /// status is read through the cache's CObjStatus wrapper.
        /// </summary>
        private void UpdateState_Event(int idVehicle)
        {
            if (idVehicle != IdVehicle)
            {
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "Incorrect idVehicle (" + idVehicle + ")");
                return;
            }
            FullStatus refreshedVehicleState = CacheMgr.GetFullStatus().Status.FullStatus;
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "NewVehicleState form CacheEvent \n" + refreshedVehicleState);
            if (VehState.Time != refreshedVehicleState.Time)
            {
                VehState = refreshedVehicleState;
            }
        }


        private void Initialize()
        {
            SetDefaultState();
            GetNewVehicleState();
        }

        private void GetNewVehicleState()
        {

            LastAction = GetNewVehicleState;
         
            CacheMgr.GetFullStatusAsync(IdVehicle, GetNewVehicleStateComplete);
            StatusUpdated.ShowIndicator();
            Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewFullVehicleState request");
        }

        /// <summary>
        /// Failure branches only report the error; every outcome falls through to Start and
        /// HideIndicator at the end.
        /// </summary>
        private void GetNewVehicleStateComplete(Request request)
        {
            CacheRequest chr = (CacheRequest)request;
            if (chr.RequestResult == ReqResult.Timeout)
            {

                StatusUpdated.ErrorMessageReceved(ReqResult.Timeout.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result " + ReqResult.Timeout);
            }
            else if (chr.ResultCode == Galtavan.Requests.ResultCodes.Ok)
            {
                CObjStatus status = (CObjStatus)chr.RequestReply;
                VehState = status.Status.FullStatus;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result \n" + VehState);
                Initialized = true;
                Log.Logs.Log(Log.Logs.LogLevel.Debug, "VehicleStateManager Initialized.");
            }
            else
            {
                StatusUpdated.ErrorMessageReceved(chr.ResultCode.ToString(), LastAction);
                Log.Logs.Log(Log.Logs.LogLevel.Debug, LogPrefix + "GetNewVehicleStateComplete result " + chr.ResultCode);
            }
            Start();
            StatusUpdated.HideIndicator();
        }
    }
}

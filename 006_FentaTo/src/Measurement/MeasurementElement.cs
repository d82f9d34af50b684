/*
 * Builds Measurement Protocol hit payloads as URL query strings. The abstract base holds the
 * fields shared by every hit and writes them first through payloadRequiredMeasureElement; each
 * subclass sets Type in its constructor, stores its own fields, and appends them in payload(). A
 * required parameter with an empty value throws, while an empty optional one is left out of the
 * string entirely. Each subclass also has a constructor taking a MeasureTrackConfig, which reads
 * its eight shared settings and forwards them to the full constructor.
 */
using System;

namespace FentaTo.Measurement
{
    // Google Analytics Measurement Protocol
    // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference

    public abstract class MeasurementElement
    {
        // General
        public string Version { get; set; }
        public string Tid { get; set; }
        public string Cid { get; set; }
        public string Uid { get; set; }

        /// <summary>
        /// Hit type; the base never sets it, so each subclass assigns it in its constructor before
        /// payload() needs it as a required parameter.
        /// </summary>
        public string Type { get; set; }
        // Other
        public string AppVersion { get; set; }
        public string AppName { get; set; }
        public string UserAgent { get; set; }
        public string Language { get; set; }

        private MeasurementElement() {
        }

        /// <summary>
        /// Stores the shared fields as given; nothing is checked until payload() runs.
        /// </summary>
        public MeasurementElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang)
        {
            Version = version;
            Tid = tid;
            Cid = cid;
            Uid = uid;
            AppName = appName;
            AppVersion = appVersion;
            UserAgent = userAgent;
            Language = lang;
        }

        /// <summary>
        /// Returns the full query string for the hit, starting with the shared parameters.
        /// </summary>
        public abstract string payload();

        /// <summary>
        /// Same as payloadParameter, but an empty value throws, naming the parameter and the
        /// concrete type, e.g. an empty Tid in an event gives "Absent tid in
        /// FentaTo.Measurement.MeasurementEventElement".
        /// </summary>
        protected string payloadRequiredParameter(string name, string value)
        {
            // Values are URL encoded by payloadParameter, so '&' or '=' in a value stays within it.
            if (value.Equals(""))
            {
                throw new Exception("Absent " + name + " in " + GetType().FullName);
            }

            return payloadParameter(name, value);
        }

        protected string payloadParameter(string name, string value)
        {
            // An empty value yields an empty string, so the parameter vanishes from the payload;
            // otherwise it is prefixed with '&', e.g. name "ul" and value "pl PL" gives
            // "&ul=pl%20PL".
            if (!value.Equals(""))
            {
                return "&" + name + "=" + Uri.EscapeDataString(value);
            }
            return "";
        }

        protected string payloadRequiredMeasureElement()
        {
            // Version goes first and Substring(1) drops its leading '&', so the payload starts
            // with "v=..." and every later parameter brings its own separator.
            string arg = payloadRequiredParameter("v", Version).Substring(1);
            arg += payloadRequiredParameter("t", Type);
            arg += payloadRequiredParameter("tid", Tid);
            arg += payloadRequiredParameter("an", AppName);
            arg += payloadRequiredParameter("av", AppVersion);
            // Uid is required here, so a hit with an empty user id throws rather than being sent.
            arg += payloadRequiredParameter("uid", Uid);

            // Client id, user agent and language are optional and omitted when empty.
            arg += payloadParameter("cid", Cid);
            arg += payloadParameter("ua", UserAgent);
            arg += payloadParameter("ul", Language);

            return arg; 
        }
    }

    /// <summary>
    /// Event hit: category and action are required; label, page, value, non-interaction flag and
    /// session control are added only when set.
    /// </summary>
    public class MeasurementEventElement : MeasurementElement
    {
        // Google Analytics Measurement Protocol - Event Tracking
        // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#general

        private string Category { get; set; }
        private string Action { get; set; }
        private string Label { get; set; }
        private string Page { get; set; }
        // {null, start, end}
        private string SessionControl { get; set; }
        /// <summary>
        /// Nullable so that an absent value is told apart from 0.
        /// </summary>
        private int? Value { get; set; }
        private bool? NonInteractionHit { get; set; }

        public MeasurementEventElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang, string category, string action, string label, string page, int? value = null, string sessionControl = "", bool? nonInteractionHit = null) : base(version, tid, cid, uid, appName, appVersion, userAgent, lang)
        {
            Type = "event";
            Category = category;
            Action = action;
            Label = label;
            Value = value;
            Page = page;
            NonInteractionHit = nonInteractionHit;
            SessionControl = sessionControl;
        }

        /// <summary>
        /// The config's values are read once at construction, so later changes to the config do not
        /// reach an element already built.
        /// </summary>
        public MeasurementEventElement(MeasureTrackConfig mtc, string category, string action, string label, string page, int? value = null, string sessionControl = "", bool? nonInteractionHit = null) : this(mtc.Version, mtc.Tid, mtc.Cid, mtc.Uid, mtc.AppName, mtc.AppVersion, mtc.UserAgent, mtc.Language, category, action, label, page, value, sessionControl, nonInteractionHit) { }

        public override string payload()
        {
            // Shared parameters first, then the event's own; an empty category or action throws
            // here.
            string arg = payloadRequiredMeasureElement();
            arg += payloadRequiredParameter("ec", Category);
            arg += payloadRequiredParameter("ea", Action);
            // Optional
            arg += payloadParameter("el", Label);
            arg += payloadParameter("dp", Page);

            // Value is only appended when non-null, so 0 is still sent as "ev=0".
            if (Value != null) arg += payloadParameter("ev", Value.ToString());
            // Sent as "1"/"0" as the protocol expects.
            if (NonInteractionHit != null) arg += payloadParameter("ni", NonInteractionHit.Value ? "1" : "0");
            // Session control is skipped for both null and empty, e.g. the default "" adds
            // nothing; payloadParameter alone would throw on a null value.
            if (SessionControl != null && SessionControl != "") arg += payloadParameter("sc", SessionControl);

            return arg;
        }
    }

    /// <summary>
    /// Exception hit: description and page are optional, while the fatal flag is always sent as
    /// "exf=1" or "exf=0".
    /// </summary>
    public class MeasurementExceptionElement : MeasurementElement
    {
        // Google Analytics Measurement Protocol - Exception Tracking
        // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#exception

        private string Description { get; set; }
        private bool Fatal { get; set; }
        private string Page { get; set; }

        public MeasurementExceptionElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang, string description, string page, bool fatal = false) : base(version, tid, cid, uid, appName, appVersion, userAgent, lang)
        {
            Type = "exception";
            Description = description;
            Fatal = fatal;
            Page = page;
        }

        public MeasurementExceptionElement(MeasureTrackConfig mtc, string description, string page, bool fatal = false) : this(mtc.Version, mtc.Tid, mtc.Cid, mtc.Uid, mtc.AppName, mtc.AppVersion, mtc.UserAgent, mtc.Language, description, page, fatal) { }

        public override string payload()
        {
            string arg = payloadRequiredMeasureElement();
            // Description and page go through the optional path, so an exception hit with neither
            // is still sent.
            arg += payloadParameter("exd", Description);

            arg += payloadParameter("dp", Page);
            arg += payloadParameter("exf", Fatal ? "1" : "0");

            return arg;
        }
    }

    /// <summary>
    /// Pageview hit: page path and title are optional, and load time is added only when given.
    /// </summary>
    public class MeasurementPageElement : MeasurementElement
    {
        private string Page { get; set; }
        private string Title { get; set; }
        private int? PageLoadTime { get; set; }

        public MeasurementPageElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang, string page, string title, int? pageLoadTime = null) : base(version, tid, cid, uid, appName, appVersion, userAgent, lang)
        {
            Type = "pageview";
            Page = page;
            Title = title;
            PageLoadTime = pageLoadTime;
        }

        /// <summary>
        /// Reads the config's shared fields at construction, like the other config-based
        /// constructors.
        /// </summary>
        public MeasurementPageElement(MeasureTrackConfig mtc, string page, string title, int? pageLoadTime = null) : this (mtc.Version, mtc.Tid, mtc.Cid, mtc.Uid, mtc.AppName, mtc.AppVersion, mtc.UserAgent, mtc.Language, page, title, pageLoadTime) { }

        public override string payload()
        {
            string arg = payloadRequiredMeasureElement();

            arg += payloadParameter("dp", Page);
            arg += payloadParameter("dt", Title);
            // The load time is sent as its integer text, e.g. 350 gives "&plt=350".
            if (PageLoadTime != null) arg += payloadParameter("plt", PageLoadTime.ToString());

            return arg;
        }
    }

    /// <summary>
    /// Screenview hit: screen name, resolution, viewport size and page are all optional, each
    /// appended only when non-empty.
    /// </summary>
    public class MeasurementScreenElement : MeasurementElement
    {
        private string ScreenName { get; set; }
        private string ScreenResolution { get; set; }
        private string ViewportSize { get; set; }
        private string Page { get; set; }

        public MeasurementScreenElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang, string screenName, string screenResolution, string viewportSize, string page ) : base(version, tid, cid, uid, appName, appVersion, userAgent, lang)
        {
            Type = "screenview";
            ScreenName = screenName;
            ScreenResolution = screenResolution;
            ViewportSize = viewportSize;
            Page = page;
        }

        public MeasurementScreenElement(MeasureTrackConfig mtc, string screenName, string screenResolution, string viewportSize, string page) : this(mtc.Version, mtc.Tid, mtc.Cid, mtc.Uid, mtc.AppName, mtc.AppVersion, mtc.UserAgent, mtc.Language, screenName, screenResolution, viewportSize, page) { }

        public override string payload()
        {
            string arg = payloadRequiredMeasureElement();

            arg += payloadParameter("cd", ScreenName);
            arg += payloadParameter("sr", ScreenResolution);
            arg += payloadParameter("vp", ViewportSize);
            arg += payloadParameter("dp", Page);

            return arg;
        }
    }

    /// <summary>
    /// Timing hit: the time is always sent because an int never renders empty, so even 0 becomes
    /// "utt=0"; label defaults to "" and is then left out, and server response time is added only
    /// when given.
    /// </summary>
    public class MeasurementTimingElement : MeasurementElement
    {
        private string Category { get; set; }
        private string Variable { get; set; }
        private int Time { get; set; }
        private string Label { get; set; }
        private int? ServerResponseTime { get; set; }

        public MeasurementTimingElement(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang, string category, string variable, int time, string label = "", int? serverResponseTime = null) : base(version, tid, cid, uid, appName, appVersion, userAgent, lang)
        {
            Type = "timing";
            Category = category;
            Variable = variable;
            Time = time;
            Label = label;
            ServerResponseTime = serverResponseTime;
        }

        public MeasurementTimingElement(MeasureTrackConfig mtc, string category, string variable, int time, string label = "", int? serverResponseTime = null) : this(mtc.Version, mtc.Tid, mtc.Cid, mtc.Uid, mtc.AppName, mtc.AppVersion, mtc.UserAgent, mtc.Language, category, variable, time, label, serverResponseTime) { }

        public override string payload()
        {
            string arg = payloadRequiredMeasureElement();

            // Category and variable go through payloadParameter, so unlike an event's category
            // they may be empty without throwing.
            arg += payloadParameter("utc", Category);
            arg += payloadParameter("utv", Variable);
            arg += payloadParameter("utt", Time.ToString());
            arg += payloadParameter("utl", Label);
            if (ServerResponseTime != null) arg += payloadParameter("srt", ServerResponseTime.ToString());
            
            return arg;
        }
    }

    /// <summary>
    /// Bundles the eight shared settings passed to each element's config-based constructor; its
    /// properties are settable, so a changed Uid affects only elements created after the change.
    /// </summary>
    public class MeasureTrackConfig
    {
        public string Version { get; set; }
        public string Tid { get; set; }
        public string Cid { get; set; }
        public string Uid { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string UserAgent { get; set; }
        public string Language { get; set; }

        public MeasureTrackConfig(string version, string tid, string cid, string uid, string appName, string appVersion, string userAgent, string lang)
        {
            Version = version;
            Tid = tid;
            Cid = cid;
            Uid = uid;
            AppName = appName;
            AppVersion = appVersion;
            UserAgent = userAgent;
            Language = lang;
        }
    }
}

/*
 * Static facade that turns application actions into measurement hits for MeasurementSender.
 * Initialize builds the shared MeasureTrackConfig; until it runs, every Pick method returns
 * without sending anything. The nested Event classes map each action to a fixed category and
 * action text and funnel into PickEvent, while Page, Screen, Exception and UserTiming build their
 * own element types. Page.PickPage also records the current page path, which later events, screens
 * and exceptions attach as their page parameter.
 */
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace FentaTo.Measurement.MyCarMeasurement
{
    public static class MyCarMeasurement
    {
        // Static user and application id
        private const string Version = "1";
        private const string AppName = "MyCar";
        private const string TID = "UA-00000000-0";
        private const string DebugTID = "UA-00000000-0";
        private const string DefaultUser = "AnonymousUser";

        /// <summary>
        /// Null until Initialize; every sending path checks it, so calls made earlier are silently
        /// dropped.
        /// </summary>
        private static MeasureTrackConfig Config;

        public static void Initialize(string cid, string appVersion, string userAgent, string lang, bool debug = false)
        {
            // Uid starts as DefaultUser because uid is a required payload field; calling
            // Initialize again replaces the config and resets any user set by SetCurrentUser. With
            // debug true, hits carry DebugTID instead of TID.
            Config = new MeasureTrackConfig(Version, debug ? DebugTID : TID, cid, DefaultUser, AppName, appVersion, userAgent, lang);
            FentaTo.Log.Logs.Log(Log.Logs.LogLevel.Information, "MyCarMeasurement cid={0}, ver={1}, uAgent={2}, lang={3}", cid, appVersion, userAgent, lang);
        }

        // Use when user is logged in
        public static void SetCurrentUser(string uid)
        {
            // Ignored before Initialize. An empty uid makes every later hit throw in payload() on
            // the sender's thread, where it is logged and dropped.
            if (Config != null)
            {
                Config.Uid = uid;
            }
        }

        private static void PickMeasure(MeasurementElement element)
        {
            // Second check on Config; the element is only queued here, and its payload is built
            // later on the sender's thread.
            if (Config != null)
            {
                // Google-analytics - Measurement
                MeasurementSender.getInstance().PickMeasure(element);
            }
        } 

        // For each page measurement
        private static string CurrentPage = "";
        /// <summary>
        /// Event hits grouped by category; each nested class fixes the category name and composes
        /// the action text, passing an optional label that is left out of the payload when empty.
        /// </summary>
        public static class Event
        {
            // Generated events

            private static void PickEvent(string category, string action, string label = "", int? eventValue = null, string sessionControl = null, bool? nonInteractionHit = null)
            {
                // The current page path is attached as the event's page; sessionControl defaults
                // to null here, which the event payload skips like an empty string.
                if (Config != null) PickMeasure(new MeasurementEventElement(Config, category, action, label, CurrentPage, eventValue, sessionControl, nonInteractionHit));
            }

            public static class StatusCategory
            {
                private const string CategoryName = "Status";

                /// <summary>
                /// Status events take caller-supplied action text and an optional label.
                /// </summary>
                public static void PickStatusCategoryEvent(string action, string label = "")
                {
                    PickEvent(CategoryName, action, label);
                }
            }

            public static class ReportCategory
            {
                private const string CategoryName = "Raport";

                public static void PickReportCategoryEvent(string reportName, string action, string label = "")
                {
                    // Action text joins report name and action, e.g. report "Sales" with action
                    // "Export" gives "Sales - Export".
                    string predef_action = reportName + " - " + action;
                    PickEvent(CategoryName, predef_action, label);
                }

                public static void PickGenerateAction(string reportName, System.Collections.Generic.Dictionary<string, string> filters, string label = "")
                {
                    PickReportCategoryEvent(reportName, "Generowanie", label);
                    PickFilters(filters);
                }

                /// <summary>
                /// Each filter becomes its own event with category "Filtr", the key as action and
                /// the value as label, so three filters produce three hits after the report event;
                /// a null dictionary throws in the foreach, and an empty key makes that hit fail
                /// when its payload is built.
                /// </summary>
                private static void PickFilters(System.Collections.Generic.Dictionary<string, string> filters)
                {
                    string tmp_category = "Filtr";
                    foreach (var filter in filters)
                    {
                        PickEvent(tmp_category, filter.Key, filter.Value);
                    }
                }

                public static void PickPrintPreviewAction(string reportName, string label = "")
                {
                    PickReportCategoryEvent(reportName, "Podgląd wydruku", label);
                }

                public static void PickPrintAction(string reportName, string label = "")
                {
                    PickReportCategoryEvent(reportName, "Wydruk", label);
                }

                public static void PickEmailAction(string reportName, string label = "")
                {
                    PickReportCategoryEvent(reportName, "Wysyłanie raportu na email", label);
                }

                public static void PickExportAction(string reportName, string fileType)
                {
                    // The file type travels as the label, e.g. "csv" under the action "<report> -
                    // Export".
                    PickReportCategoryEvent(reportName, "Export", fileType);
                }
            }

            public static class MapCategory
            {
                private const string CategoryName = "Mapa";

                /// <summary>
                /// Shared by the map actions; may also be called directly with any action text.
                /// </summary>
                public static void PickMapCategoryEvent(string action, string label = "")
                {
                    PickEvent(CategoryName, action, label);
                }

                public static void PickMapOpenedAction(string mapType)
                {
                    // The map type becomes the label under this one fixed action.
                    string tmp_action = "Wyswietlenie mapy";
                    PickMapCategoryEvent(tmp_action, mapType);
                }   
            }

            public static class DictionariesCategory
            {
                private const string CategoryName = "Słownik";

                /// <summary>
                /// Unlike the other categories the label has no default, so callers always pass
                /// one, though an empty value is still omitted.
                /// </summary>
                public static void PickDictionaryCategoryEvent(string action, string label)
                {
                    PickEvent(CategoryName, action, label);
                }

                public static void PickAddAction(string dictName, string addedElement)
                {
                    // The dictionary name prefixes the action and the affected element goes in the
                    // label, so add, edit and delete events for one dictionary differ only by the
                    // action suffix.
                    string tmp_action = dictName + " - Dodanie";
                    PickDictionaryCategoryEvent(tmp_action, addedElement);
                }

                public static void PickEditAction(string dictName, string edditedElement)
                {
                    string tmp_action = dictName + " - Edycja";
                    PickDictionaryCategoryEvent(tmp_action, edditedElement);
                }

                public static void PickDeleteAction(string dictName, string deletedElement)
                {
                    string tmp_action = dictName + " - Usunięcie";
                    PickDictionaryCategoryEvent(tmp_action, deletedElement);
                }
            }

            public static class CardFilesCategory
            {
                private const string CategoryName = "Kartoteki";

                public static void PickCardFilesCategoryEvent(string action, string label = "")
                {
                    PickEvent(CategoryName, action, label);
                }

                /// <summary>
                /// Object events carry no label; the card file type is folded into the action text.
                /// </summary>
                public static void PickAddObjectAction(string cardFilesType)
                {
                    string tmp_action = cardFilesType + " - Dodanie obiektu";
                    PickCardFilesCategoryEvent(tmp_action);

                }
                public static void PickEditObjectAction(string cardFilesType)
                {
                    string tmp_action = cardFilesType + " - Edycja obiektu";
                    PickCardFilesCategoryEvent(tmp_action);
                }

                public static void PickDeleteObjectAction(string cardFilesType)
                {
                    string tmp_action = cardFilesType + " - Usunięcie obiektu";
                    PickCardFilesCategoryEvent(tmp_action);
                }

                public static void PickArchiveObjectAction(string cardFilesType)
                {
                    string tmp_action = cardFilesType + " - Przeniesienie obiektu do archiwum";
                    PickCardFilesCategoryEvent(tmp_action);
                }

                /// <summary>
                /// The search text becomes the label, so an empty search sends no label at all.
                /// </summary>
                public static void PickSearchAction(string cardFilesType, string searchText)
                {
                    string tmp_action = cardFilesType + " - Wyszukiwanie";
                    PickCardFilesCategoryEvent(tmp_action, searchText);
                }
            }

            public static class HelpCategory
            {
                private const string CategoryName = "Pomoc";

                public static void PickHelpCategoryEvent(string action, string label = "")
                {
                    PickEvent(CategoryName, action, label);
                }

                /// <summary>
                /// Help events use fixed action text and no label.
                /// </summary>
                public static void PickShowHelpAction()
                {
                    string tmp_action = "Wyświetlenie pomocy";
                    PickHelpCategoryEvent(tmp_action);
                }

                public static void PickCheckUpdateAction()
                {
                    string tmp_action = "Sprawdzenie dostępności aktualizacji";
                    PickHelpCategoryEvent(tmp_action);
                }

                public static void PickVersionHistoryAction()
                {
                    string tmp_action = "Wyswietlenie historii wersji";
                    PickHelpCategoryEvent(tmp_action);
                }
            }

            public static class OtherCategory
            {
                private const string CategoryName = "Inne";

                public static void PickOtherCategoryEvent(string action, string label = "")
                {
                    PickEvent(CategoryName, action, label);
                }

                /// <summary>
                /// Login, logout and password change accept an optional label passed through
                /// unchanged.
                /// </summary>
                public static void PickLoginAction(string label = "")
                {
                    string tmp_action = "Logowanie";
                    PickOtherCategoryEvent(tmp_action, label);
                }

                public static void PickLogoutAction(string label = "")
                {
                    string tmp_action = "Wylogowanie";
                    PickOtherCategoryEvent(tmp_action, label);
                }

                public static void PickPasswordChangeAction(string label = "")
                {
                    string tmp_action = "Zmiana hasła";
                    PickOtherCategoryEvent(tmp_action, label);
                }

                public static void ShowAppRatingAction(string label = "")
                {
                    string tmp_action = "Wyświetlenie okna oceny";
                    PickOtherCategoryEvent(tmp_action, label);
                }

                public static void CancelAppRatingAction(string label = "")
                {
                    string tmp_action = "Anulowanie oceny aplikacji";
                    PickOtherCategoryEvent(tmp_action, label);
                }
            }
        }

        public static class Page
        {
            // Pages
            //https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#pageview
            public static void PickPage(string path, string title, int? pageLoadTime = null)
            {
                if (Config != null) PickMeasure(new MeasurementPageElement(Config, path, title, pageLoadTime));
                // Updated even when Config is null, so a path set before Initialize still labels
                // later event, screen and exception hits.
                CurrentPage = path;
            }
        }
        

        public static class Screen
        {
            // Screen resolution and size
            // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#screenview
            public static void PickScreen(string name, int screenWidth, int screenHeight, int viewportWidth, int viewportHeight)
            {
                // Formats width by height, e.g. 1920 and 1080 give "1920x1080", and the viewport
                // likewise, then defers to the string overload.
                string screenResolution = string.Format("{0}x{1}", screenWidth, screenHeight);
                string viewportSize = string.Format("{0}x{1}", viewportWidth, viewportHeight);
                PickScreen(name, screenResolution, viewportSize);
            }
            public static void PickScreen(string name, string screenResolution, string viewportSize)
            {
                // The screen hit takes CurrentPage, the last path given to Page.PickPage, or empty
                // before any page, in which case dp is left out.
                if (Config != null) PickMeasure(new MeasurementScreenElement(Config, name, screenResolution, viewportSize, CurrentPage));
            }
        }

        /// <summary>
        /// Named Exception, so inside MyCarMeasurement a bare Exception refers to this class rather
        /// than System.Exception.
        /// </summary>
        public static class Exception
        {
            // Exception tracking
            // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#exception
            public static void PickException(string description, bool isFatal)
            {
                // The fatal flag is always sent; description and current page only when non-empty.
                if (Config != null) PickMeasure(new MeasurementExceptionElement(Config, description, CurrentPage, isFatal));
            }
        }
        public static class UserTiming
        {
            // User Timing
            // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference#timing
            public static void PickUserTiming(string category, string variable, int time, string label="", int? serverResponseTime = null)
            {
                // Timing hits carry no page, unlike the other element types built here.
                if (Config != null) PickMeasure(new MeasurementTimingElement(Config, category, variable, time, label, serverResponseTime));
            }
        }
    }
}

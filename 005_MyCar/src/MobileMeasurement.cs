/*
 * Gives the app one static entry point for recording user actions as measurement events, with no
 * state of its own. Every method forwards a fixed Polish label to one of four category helpers
 * under MyCarMeasurement.Event: status, map, card files or report. The first three categories take
 * the label and an empty detail string. Report events add a shared report name in front and, for
 * some actions, a detail supplied by the caller such as a period or column name. Callers invoke
 * the method matching the gesture, in any order, and the label text is what tells one recorded
 * event from another.
 */
using System.Collections.Generic;
using FentaTo.Measurement.MyCarMeasurement;

namespace MyCar
{
    /// <summary>
    /// Static so view code can record an event without holding an instance; nothing is kept between
    /// calls.
    /// </summary>
    public static class MobileMeasurement
    {
        #region Status

        /// <summary>
        /// Status-screen events share one category and differ only in their label; each passes an
        /// empty string as the second argument, so no extra detail is attached.
        /// </summary>
        public static void StatusAvatarClick()
        {
            MyCarMeasurement.Event.StatusCategory.PickStatusCategoryEvent("Kliknięcie zdjęcia kierowcy", "");
        }

        public static void StatusAlarmClick()
        {
            MyCarMeasurement.Event.StatusCategory.PickStatusCategoryEvent("Kliknięcie alarmu jednorazowego", "");
        }

        public static void StatusParameterDetailsClick()
        {
            MyCarMeasurement.Event.StatusCategory.PickStatusCategoryEvent("Kliknięcie ikony parametrów pojazdu", "");
        }

        /// <summary>
        /// Recorded when a vehicle is picked on the status screen; which vehicle was picked is not
        /// part of the event.
        /// </summary>
        public static void StatusVehicleChanged()
        {
            MyCarMeasurement.Event.StatusCategory.PickStatusCategoryEvent("Wybranie pojazdu", "");
        }

        public static void StatusMapClick()
        {
            MyCarMeasurement.Event.StatusCategory.PickStatusCategoryEvent("Klikniecie ikony mapy", "");
        }

        #endregion

        #region Map
        /// <summary>
        /// Map events follow the same pattern as the status group: a fixed label and an empty
        /// detail, sent through the map category.
        /// </summary>
        public static void MapMarkerClick()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Kliknięcie znacznika na mapie", "");
        }
        public static void MapStreetViewClick()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Kliknięcie ikony StreetView", "");
        }
        public static void MapNavigationClick()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Kliknięcie ikony nawigacji do pojazdu", "");
        }
        /// <summary>
        /// MapShowPopup and MapHidePopup use labels distinct from the plural MapShowPopups and
        /// MapHidePopups, so single-popup and all-popups toggles can be counted separately.
        /// </summary>
        public static void MapShowPopup()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Wyswietlenie informacji o pojeździe", "");
        }
        public static void MapHidePopup()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Ukrycie informacji o pojeździe", "");
        }
        public static void MapShowPopups()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Wyswietlenie dymków przy pojazdach", "");
        }
        public static void MapHidePopups()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Ukrycie dymków przy pojazdach", "");
        }
        /// <summary>
        /// Switching between satellite and map view is recorded as two separate events, one per
        /// target view, instead of one event with the view as its detail.
        /// </summary>
        public static void MapStaeliteView()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Zmiana na widok satelitarny", "");
        }
        public static void MapMapView()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Zmiana na widok mapy", "");
        }
        public static void MapVehicleChange()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Zmiana pojazdu", "");
        }
        public static void MapMyLocationClick()
        {
            MyCarMeasurement.Event.MapCategory.PickMapCategoryEvent("Klikniecie aktualnj lokalizacji", "");
        }
        #endregion

        #region CardFiles

        /// <summary>
        /// Card files events use the same pattern: a fixed label and an empty detail, sent through
        /// the card files category.
        /// </summary>
        public static void VehicleNameClick()
        {
            MyCarMeasurement.Event.CardFilesCategory.PickCardFilesCategoryEvent("Klikniecie na nazwę pojazdu", "");
        }

        public static void VehiclePosiotionClick()
        {
            MyCarMeasurement.Event.CardFilesCategory.PickCardFilesCategoryEvent("Klikniecie na adres", "");
        }

        public static void VehicleEditClick()
        {
            MyCarMeasurement.Event.CardFilesCategory.PickCardFilesCategoryEvent("Klikniecie na edycję pojazdu", "");
        }

        public static void VehicleSearchClick()
        {
            MyCarMeasurement.Event.CardFilesCategory.PickCardFilesCategoryEvent("Klikniecie na lupę", "");
        }

        public static void VehicleAddClick()
        {
            MyCarMeasurement.Event.CardFilesCategory.PickCardFilesCategoryEvent("Klikniecie na dodanie pojazdu", "");
        }
        #endregion

        #region Reports
        /// <summary>
        /// Passed as the first argument of every report event below, so all of them are filed under
        /// the same report name.
        /// </summary>
        private const string RouteReportName = "Raport tras";

        /// <summary>
        /// Report events take three arguments: report name, action label and a detail string, which
        /// is empty when the action has nothing more to add.
        /// </summary>
        public static void RouteReportGenerate()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Wygenerowanie raportu", "");
        }

        public static void RouteReportEmailClick()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Kliknięcie w kopertę", "");
        }

        public static void RouteReportSendEmail()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Wysłanie raportu email", "");
        }

        public static void RouteReportChangeDateClick()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Zmiana zakresu dat", "");
        }

        /// <summary>
        /// The period text is forwarded unchanged as the detail, so whatever format the caller uses
        /// is what gets recorded.
        /// </summary>
        public static void RouteReportPeriodClick(string period)
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Kliknięcie w przedział czasowy", period);
        }

        public static void RouteReportVehicleClick()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Wybranie pojazdu z combobox", "");
        }

        /// <summary>
        /// Records which column header was tapped by passing its name as the detail; the collapse
        /// and move methods below do the same.
        /// </summary>
        public static void RouteReportColumnClick(string columnName)
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Kliknięcie w nagłówek kolumny raportu", columnName);
        }

        public static void RouteReportColumnListClick()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Wyświetlenie listy kolumn", "");
        }

        /// <summary>
        /// Builds one detail string from all visible columns, joined by commas without spaces: for
        /// columns A, B and C the detail is "Widoczne kolumny: A,B,C". An empty sequence leaves
        /// only the prefix, and a null sequence makes string.Join throw before anything is
        /// recorded.
        /// </summary>
        public static void RouteReportColumnListAccept(IEnumerable<string> visibleColumns)
        {
            string columns = "Widoczne kolumny: " + string.Join(",", visibleColumns);

            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Zmiana widoczności kolumn", columns);
        }

        public static void RouteReportCollapseColumnClick(string columnName)
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Kliknięcie ikony ukrycia kolumny", columnName);
        }

        public static void RouteReportMoveColumnLeft(string columnName)
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Przesunięcie kolumny w lewo", columnName);
        }

        public static void RouteReportMoveColumnRight(string columnName)
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Przesunięcie kolumny w prawo", columnName);
        }

        public static void RouteReportRouteClick()
        {
            MyCarMeasurement.Event.ReportCategory.PickReportCategoryEvent(RouteReportName, "Kliknięcie w wiersz trasy", "");
        }

        #endregion
    }
}

/*
 * Holds client setting keys and the enums that give some of those settings their values.
 * ClientProperties has only string constants used as keys. EppRouteTargetFromEventNote and
 * RouteTypeColumnInRDTP_PO each name both a key and a two-state enum for its value.
 */
namespace ElteRo.CommonClasses
{
    public static class ClientProperties
    {
        public const string ClearPrivateLocalizationData = "ClearPrivateLocalizationData";
        /// <summary>
        /// The stored text begins with "4Driver" while the member name puts it at the end, so
        /// anything comparing keys sees the string, not the member name.
        /// </summary>
        public const string MarkingRoutesType4Driver = "4DriverMarkingRoutesType";
        public const string EppRouteTargetFromEventNote = "EppRouteTargetFromEventNote";
        public const string RouteTypeColumnInRDTP_PO = "RouteTypeColumnInRDTP_PO";
        public const string ETollEndpoint = "ETollEndpoint";
    }

    /// <summary>
    /// Вид доступа в административном приложении
    /// </summary> 
    public enum AdminAccessType
    {
        /// <summary>
        /// Суперпользователь
        /// </summary>
        AsService = 1,           

        /// <summary>
        /// Администратор клиента
        /// </summary>
        AsClientAdmin = 2   
    }

    public enum EppRouteTargetFromEventNote
    {
        Disabled = 0,
        Enabled = 1,
    }

    /// <summary>
    /// Unspecified is zero, so an unset field of this type reads as no marking choice.
    /// </summary>
    public enum MarkingRouteType
    {
        Unspecified = 0,
        MarkRoutes = 1,
        MarkRoutesAndDescribeByDictionaryAndUser = 2,
        MarkRoutesAndDescribeByDictionary = 3,
        DescribeByDictionary = 4,
        DescribeByDictionaryAndUser = 5
    }

    public enum RouteTypeColumnInRDTP_PO
    {
        Disabled = 0,
        Enabled = 1,
    }
}

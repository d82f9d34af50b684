/*
 * Declares the MyCar web API client contract: credentials, authentication and logout, user
 * permissions, push-token registration, base-URL selection, and a WebSocket feed of WSTachoStatus
 * updates.
 */
using MyCarWebAPIsrv.API;
using MyCarWebApi.Presentation.Http.Shared;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using AppsLibrary.Communication.MyCarWebService.RequestObjects;

namespace AppsLibrary.Communication.MyCarWebService
{
    /// <summary>
    /// Signature for handlers that receive one WSTachoStatus.
    /// </summary>
    public delegate void WebSocketMessage(WSTachoStatus details);

    /// <summary>
    /// Members carry implicit values 0 to 11, so inserting one renumbers all that follow.
    /// </summary>
    public enum EMyCarPermission
    {
        Module_EcoSafeDriving,
        Module_NotificationsSettings,
        Module_AreasManagement,
        Module_RFIDManagement,
        Module_ParamsAnalize,
        Module_LimitsExceedsReport,
        Module_LimitsExceedsStats,
        Module_FuelReports,
        Module_CardFiles,
        Module_DriversID,
        Module_speedLimits,
        Module_ReportVAT,
    }

    public interface IMyCarWebService
    {
        void SetLoginInfo(string client, string login, string password);
        Task<ResultCode> Authenticate(string client, string login, string password);
        Task<ResultCode> Logout();
        Task<bool> ConnectToWebSocket();
        Task CloseAndDisposeWebSocket();
        /// <summary>
        /// Settable callback taking a WSTachoStatus, next to a read-only int-keyed dictionary of
        /// cached statuses.
        /// </summary>
        Action<WSTachoStatus> NewStatus
        {
            get; set;
        }
        Dictionary<int, WSTachoStatus> CachedTachoStatuses
        {
            get;
        }
        Task<ResultCode> GetUserPermissions(string client, string login, string password);
        Task<ResultCode> RegisterNotificationToken(string token, NotificationDeviceType deviceType);
        Task<ResultCode> UnregisterNotificationToken(string token);
        /// <summary>
        /// Answers synchronously for one EMyCarPermission, whereas GetUserPermissions is
        /// asynchronous and returns a ResultCode.
        /// </summary>
        bool IsPermitted(EMyCarPermission permission);
        void SetWebApiUrl(string webApiUrl);
        void SetDefaultWebApiUrl();
    }
}

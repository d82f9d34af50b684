/*
 * Request payload that registers a push notification token for one application id and device type.
 */
using MyCarWebApi.Presentation.Http.Shared;

namespace AppsLibrary.Communication.MyCarWebService.RequestObjects
{
    public class RegisterNotificationTokenRequest : AbstractRequest
    {
        public NotificationApplicationId ApplicationId { get; set; }
        public NotificationDeviceType DeviceType { get; set; }
        public string Token { get; set; }
    }
}

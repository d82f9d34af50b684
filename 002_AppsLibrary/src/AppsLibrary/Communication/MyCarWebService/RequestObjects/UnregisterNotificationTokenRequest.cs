/*
 * Request payload that carries only the notification token to unregister.
 */
using MyCarWebApi.Presentation.Http.Shared;

namespace AppsLibrary.Communication.MyCarWebService.RequestObjects
{
    public class UnregisterNotificationTokenRequest : AbstractRequest
    {
        public string Token { get; set; }
    }
}

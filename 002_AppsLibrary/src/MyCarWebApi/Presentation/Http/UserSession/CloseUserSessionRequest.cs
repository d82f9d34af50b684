/*
 * Request naming the session to close. Its log text comes from the reflection-based ToString.
 */
using MyCarWebApi.Presentation.Http.Shared;

namespace MyCarWebApi.Presentation.Http.UserSession
{
    public class CloseUserSessionRequest : AbstractRequest
    {
        public string SessionId { get; set; }
    }
}

/*
 * Carries the session identifier returned in an authentication response.
 */
namespace MyCarWebApi.Application.Shared.Authentication
{
    public class TokenDto
    {
        public string SessionId { get; set; }
    }
}

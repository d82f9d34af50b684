/*
 * Login request and response payloads. The request carries a client database id, login and
 * password, and the response returns a session token plus a remember-me token.
 */
using MyCarWebApi.Application.Shared.Authentication;
using MyCarWebApi.Presentation.Http.Shared;
using System;

namespace MyCarWebApi.Presentation.Http.Authentication
{
    public class AuthenticateUserRequest : AbstractRequest
    {
        public AuthenticateUserRequest(string clientId, string login, string password)
        {
            DB = clientId;
            Login = login;
            Password = password;
        }

        public string DB { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Leaves the password out of the text. Null or empty DB and Login print as the placeholder
        /// from ToNotNullString.
        /// </summary>
        public override string ToString()
        {
            return String.Format("AuthenticateUserRequest[clientId={0} user={1}",
                ToNotNullString(DB), ToNotNullString(Login));
        }
    }

    public class AuthenticateUserResponse : AbstractResponse
    {
        public TokenDto Token { get; set; }
        public string RememberMeToken { get; set; }
    }
}

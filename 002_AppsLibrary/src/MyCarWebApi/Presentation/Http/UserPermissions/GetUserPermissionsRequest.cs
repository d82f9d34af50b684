using MyCarWebApi.Presentation.Http.Authentication;
using MyCarWebApi.Presentation.Http.Shared;

namespace MyCarWebApi.Presentation.Http.UserPermissions
{
    public class GetUserPermissionsRequest : AuthenticateUserRequest // <- För att ta reda på vilka rättigheter denna användare har i tjänsten kräver vi vilka inloggtkostator som skall användas
    {
        public GetUserPermissionsRequest(string clientId, string login, string password) : base(clientId, login, password) { }

        public override string ToString()
        {
            // Only DB and Login appear in this text; the password given to the constructor is
            // never written out.
            return $"{nameof(GetUserPermissionsRequest)}[clientId={AbstractRequest.ToNotNullString(DB)} user={AbstractRequest.ToNotNullString(Login)}]";
        }
    }
}

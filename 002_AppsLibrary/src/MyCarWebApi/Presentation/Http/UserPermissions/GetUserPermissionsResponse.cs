/*
 * Response payload carrying a user's permissions. It derives from AbstractResponse so it can be
 * the Result of MyCarWebResponse.
 */
using MyCarWebApi.Application.Shared.UserPermissions;
using MyCarWebApi.Presentation.Http.Shared;

namespace MyCarWebApi.Presentation.Http.UserPermissions
{
    public class GetUserPermissionsResponse : AbstractResponse
    {
        public MyCarUserPermissionsDto Permissions { get; set; }
    }
}

/*
 * Response type with no fields, so the envelope's ErrorCode and Status carry the outcome.
 */
using MyCarWebApi.Application.Shared.UserPermissions;
using MyCarWebApi.Presentation.Http.Shared;

namespace MyCarWebApi.Presentation.Http.UserSession
{
    public class KeepSessionResponse : AbstractResponse
    {
    }
}

/*
 * Web API outcome codes. HttpStatus members equal their standard HTTP status numbers. ResultCode
 * lists application-level results numbered implicitly from Ok = 0, which is also its default
 * value.
 */
namespace MyCarWebApi.Presentation.Http.Shared
{
    public enum HttpStatus
    {
        Ok = 200,
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        InternalServerError = 500
    }
    public enum ResultCode
    {
        Ok,
        InternalError,
        NotValidCredentials,
        NoAccessToData,
        NoSessionOrExpired,
        FailToLoadProfileContactData,
        DataFail,
        ResetPasswordTokenIsExpired,
        ResetPasswordTokenNotExist,
        OldPasswordIncorrect,
        OldPasswordIsEmpty,
        ResetPasswordTokenIsEmpty,
        PersonNotFound,
        SearchEngineNotFound,
        EventNotFound,
        AreaNotFound,
        ClientNotFound,
        WorkerSessionExists,
        InvalidCode,
        PeriodOutOfRange,
        RouteNotFound,
        RouteAlreadyMarked,
        RouteNotPrivate,
        OtherWorkerRoute,
        NoPermissionToPrivRoutes,
        InvalidPhoneNumber,
        SMSNotFound,
        DriverPhoneNotFound,
        ParameterNotFound,
        ParameterNotSupported,
        ExternalClient,
        /// <summary>
        /// ExternalClient is 30 and this member is pinned to 32, so no member has the value 31. The
        /// members after it count on from 33 to 42.
        /// </summary>
        MultipleRoadCardsStatusesNotAllowed = 32,
        UnknownDictionary,
        MoreThanOneSessionExists,
        InsufficientPermissions,
        AdminAccessDataNotFound,
        InvalidInputData,
        AccountNotExists,
        RoadCardCostWithNumberExists,
        RoadCardNotLocked,
        RoadCardLockedByAnotherUser,
        SurveyNotFound,
    }
}

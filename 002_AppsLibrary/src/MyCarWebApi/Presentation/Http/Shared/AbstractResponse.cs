/*
 * Empty base type for response payloads, plus a generic envelope with error code, description,
 * HTTP status and typed result. The envelope starts with status Ok and code Ok.
 */
namespace MyCarWebApi.Presentation.Http.Shared
{
    public class AbstractResponse
    {
    }

    public class MyCarWebResponse<T> where T : AbstractResponse
    {
        public ResultCode ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public HttpStatus Status { get; set; }

        public T Result { get; set; }

        public MyCarWebResponse()
        {
            Status = HttpStatus.Ok;
            ErrorCode = ResultCode.Ok;
        }
    }
}

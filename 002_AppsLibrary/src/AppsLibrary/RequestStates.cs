/*
 * Enums for a request's outcome and its progress, each defaulting to None.
 */
using FentaTo.Log;

namespace AppsLibrary
{
    public enum ReqResult
    {
        None,
        Ok,
        Fail,
        Timeout
    }

    public enum ReqProgress
    {
        None,
        Processing,
        Done
    }
}

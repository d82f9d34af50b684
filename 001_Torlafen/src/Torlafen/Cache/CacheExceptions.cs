/*
 * Defines three cache-related exception types, each deriving from System.ApplicationException and
 * offering the three usual constructors: no arguments, a message, or a message plus the exception
 * that caused it.
 */
using System;

namespace Torlafen.Cache
{
    public class CacheNotExistException : System.ApplicationException
    {
        public CacheNotExistException() : base() { }
        public CacheNotExistException(string message) : base(message) { }
        /// <summary>
        /// Passing innerExp keeps the underlying failure reachable through InnerException for
        /// callers that catch this type.
        /// </summary>
        public CacheNotExistException(string message, Exception innerExp) : base(message, innerExp) { }
    }
    public class CacheInitException : System.ApplicationException
    {
        public CacheInitException() : base() { }
        public CacheInitException(string message) : base(message) { }
        public CacheInitException(string message, Exception innerExp) : base(message, innerExp) { }

    }
    public class CacheRefreshException : System.ApplicationException
    {
        public CacheRefreshException() : base() { }
        public CacheRefreshException(string message) : base(message) { }
        public CacheRefreshException(string message, Exception innerExp) : base(message, innerExp) { }
    }
}

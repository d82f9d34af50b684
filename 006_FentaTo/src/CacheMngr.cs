/*
 * Keeps a registry of caches keyed by their Index, alongside three exception types for cache
 * errors. Callers register caches with AddCache. They then fetch a cache with GetCache, which can
 * ask that cache to refresh before returning it, or refresh every cache at once with Refresh.
 * Lookups and refreshes run under one lock object, so a refresh started by a lookup finishes
 * before another lookup or refresh can begin.
 */
using System;
using System.Collections.Generic;

namespace FentaTo
{
    /* ---------------------------------------------------------------------- */
    public class CacheNotExistException : ApplicationException
    {
        public CacheNotExistException() : base() { }
        public CacheNotExistException(string message) : base(message) { }
        public CacheNotExistException(string message, Exception innerExp) : base(message, innerExp) { }
    }

    public class CacheInitException : ApplicationException
    {
        public CacheInitException() : base() { }
        public CacheInitException(string message) : base(message) { }
        public CacheInitException(string message, Exception innerExp) : base(message, innerExp) { }
    }

    public class CacheRefreshException : ApplicationException
    {
        public CacheRefreshException() : base() { }
        public CacheRefreshException(string message) : base(message) { }
        public CacheRefreshException(string message, Exception innerExp) : base(message, innerExp) { }
    }
    /* ---------------------------------------------------------------------- */

    /// <summary>
    /// Zarzadza listami obiektow na serwerze. Umozliwia pobranie obiektu z cache, odswiezenie ich listy i zapisanie do plikow oraz wszytanie.
    /// </summary>
    public class CacheMngr
    {
        /// <summary>
        /// Kolekcja wszystkich cache wykorzytywanych przez serwer
        /// </summary>
        private Dictionary<int, ICache> mCacheColl;

        private object mLocker = null;

        public CacheMngr()
        {
            mCacheColl = new Dictionary<int, ICache>();
            mLocker = new Object();
        }

        public bool CacheExist(int cacheNdx)
        {
            lock (mLocker)
            {
                return mCacheColl.ContainsKey(cacheNdx);
            }
        }

        /// <summary>
        /// Defaults to CacheRefreshType.Refresh, so a plain lookup also refreshes the cache it
        /// returns.
        /// </summary>
        public ICache GetCache(int cacheNdx)
        {
            return GetCache(cacheNdx, CacheRefreshType.Refresh);
        }

        /// <summary>
        /// Pobiera cache o podanym indeksie. W razie koniecznosci nakazuje mu odswiezyc listy.
        /// </summary>
        /// <param name="cacheNdx"></param>
        /// <param name="refresh">Wydaje rozkaz odnowienia listy cache</param>
        /// <returns></returns>
        public ICache GetCache(int cacheNdx, CacheRefreshType refresh)
        {
            ICache ret = null;

            lock (mLocker)
            {
                if (mCacheColl.TryGetValue(cacheNdx, out ret))
                {
                    // Any value other than NotRefresh is passed to the cache's own Refresh, which
                    // decides what to do with it. For a cache that keeps BaseCache's Refresh
                    // without overriding it, this throws NotImplementedException.
                    if (refresh != CacheRefreshType.NotRefresh) ret.Refresh(refresh);
                    return ret;
                }
            }
            {
                // Reached only when the index is not registered; the exception is thrown after the
                // lock has been released.
                string errmsg = string.Format("Cache object of index {0} not found!", cacheNdx);

                throw new CacheNotExistException(errmsg);
            }
        }

        public void Refresh()
        {
            lock (mLocker)
            {
                foreach (var cache in mCacheColl.Values)
                {
                    cache.Refresh(CacheRefreshType.Refresh);
                }
            }
        }

        public void AddCache(ICache cache)
        {
            // The cache's own Index is the key, so registering a second cache with the same Index
            // makes Dictionary.Add throw ArgumentException.
            mCacheColl.Add(cache.Index, cache);
        }
    }
}

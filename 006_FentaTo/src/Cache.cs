/*
 * Declares record modification kinds, numbered from 1, cache refresh modes and a refreshable,
 * indexed cache contract.
 */
using System;

namespace FentaTo
{
    public enum ModTypes { InsRecord = 1, ModRecord, DelRecord }

    public enum CacheRefreshType { NotRefresh, Refresh, RefreshAll };

    public interface ICache
    {
        void Refresh(CacheRefreshType refresh);
        int Index { get; }
    }
}

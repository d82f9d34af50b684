using System;


namespace Torlafen.CliSrvComm
{
    /// <summary>
    /// Type od tabple to refresh.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// None is 0 as the first implicit member.
        /// </summary>
        None,
        DeviceInfo,
        DeviceData,
        AggregStatus,
        Log
    };
}

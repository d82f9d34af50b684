/*
 * Declares a monitoring contract that sets, adds to or counts integer values per application and
 * parameter; additions and counts default to one.
 */
using System.Net.Sockets;
using System.Threading;

namespace FentaTo.Monitoring
{
    interface Monitor
    {
        void SetValue(string application, string parameter, int value);
        void AddValue(string application, string parameter, int value = 1);
        void Count(string application, string parameter, int value = 1);
    }
}

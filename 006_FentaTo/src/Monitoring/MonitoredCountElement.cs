/*
 * Builds a monitored element of type "Count" that records the local minute it was created in.
 * GetKey combines that minute with the application and parameter, so counts falling in the same
 * minute share one key.
 */
using System;

namespace FentaTo.Monitoring
{
    public class MonitoredCountElement : MonitoredElement
    {
    	private DateTime Minute;
    	
        public MonitoredCountElement(string application, string parameter, int value)
        : base(application, parameter, value)
        {
            this.Type = "Count";
            // DateTime.Now already has local kind, so ToLocalTime returns the same value.
            DateTime nowlt = DateTime.Now.ToLocalTime();
            // Truncates to the start of the minute, e.g. 12:34:56.789 becomes 12:34:00.000.
            Minute = nowlt.AddTicks(-(nowlt.Ticks % TimeSpan.TicksPerMinute));
        }
        
        public MonitoredCountKey GetKey()
        {
            MonitoredCountKey res = new MonitoredCountKey();
            res.Application = this.Application;
            res.Parameter = this.Parameter;
            res.Minute = this.Minute;
            return res;
        }
    }
}

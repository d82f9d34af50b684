/*
 * Builds a monitored element tagged with type "Add". The MonitoredElement base handles everything
 * else.
 */
using System;

namespace FentaTo.Monitoring
{
    public class MonitoredAddElement : MonitoredElement
    {
        public MonitoredAddElement(string application, string parameter, int value) 
        : base(application, parameter, value)
        {
            this.Type = "Add";
        }
    }
}

/*
 * Monitoring element whose Type label is "Set"; SetValue posts these.
 */
using System;

namespace FentaTo.Monitoring
{
    public class MonitoredSetElement : MonitoredElement
    {
        public MonitoredSetElement(string application, string parameter, int value) : base(application, parameter, value)
        {
            Type = "Set";
        }
    }
}

/*
 * Dictionary key for aggregated counts: two keys are equal when application, parameter and minute
 * all match, and the hash mixes the same three fields.
 */
using System;

namespace FentaTo.Monitoring
{
    public class MonitoredCountKey
    {
        public string Application { get; set; }
        public string Parameter { get; set; }
        /// <summary>
        /// Properties are settable; changing one while the key sits in a dictionary breaks its
        /// lookup.
        /// </summary>
        public DateTime Minute { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is MonitoredCountKey))
                return false;

            MonitoredCountKey other = (MonitoredCountKey)obj;

            return (Application.Equals(other.Application) &
                Parameter.Equals(other.Parameter) &
                Minute.Equals(other.Minute));
        }

        public override int GetHashCode()
        {
            int hashCode = 13;
            hashCode = (hashCode * 7) + Application.GetHashCode();
            hashCode = (hashCode * 7) + Parameter.GetHashCode();
            hashCode = (hashCode * 7) + Minute.GetHashCode();
            return hashCode;
        }
    }
}

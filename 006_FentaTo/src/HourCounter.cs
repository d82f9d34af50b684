/*
 * Counts events per UTC clock hour and estimates a rolling hourly rate from the current and the
 * previous hour.
 */
using System;

namespace FentaTo
{
    public class HourCounter
    {
        private int LastPerHour = 0;
        private int ActualPerHour = 0;
        private int CounterHour = 0;

        public HourCounter()
        {
        }

        public void Increment()
        {
            DateTime now = DateTime.UtcNow;
            // Rollover happens on the first call in a new hour, when the finished hour's count
            // becomes LastPerHour.
            if (now.Hour != this.CounterHour)
            {
                CounterHour = now.Hour;
                LastPerHour = ActualPerHour;
                ActualPerHour = 0;
            }

            ActualPerHour++;
        }

        public int CounterValue
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                if (now.Hour != this.CounterHour)
                {
                    CounterHour = now.Hour;
                    LastPerHour = ActualPerHour;
                    ActualPerHour = 0;
                }

                // Weights last hour's count by the part of the current hour still to come. At
                // minute 15, with 120 last hour and 30 so far: (45/60)*120+30 = 120.
                return (int)(((60.0 - now.Minute) / 60.0) * LastPerHour + ActualPerHour);
            }
        }
    }
}

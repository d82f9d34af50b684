using System;

namespace FentaTo
{
    /// <summary>
    /// Measures elapsed UTC time against a fixed span, or against a random span between a minimum
    /// and a maximum.
    /// </summary>
    public class Timeout
    {
        public enum ETimeUnit
        {
            MLSEC,
            SEC,
            MIN,
            HOUR,
            DAY
        }

        /// <summary>
        /// Masking to 28 bits keeps the seed a non-negative int.
        /// </summary>
        static Random RND = new System.Random((int)(DateTime.UtcNow.Ticks & 0x0FFFFFFF));

        DateTime StartTime;

        TimeSpan TimeToOut;

        TimeSpan TTOMin = TimeSpan.Zero;
        TimeSpan TTOMax = TimeSpan.Zero;

        /// <summary>
        /// Konstruktor sluzacy do mierzenia czasu w sekundach i milisekundach.
        /// </summary>
        /// <param name="timeToOut">Czas uplywu</param>
        /// <param name="startNow">Zacznij mierzyc czas od razu po utworzeniu obiektu</param>
        public Timeout(TimeSpan timeToOut, bool startNow)
        {
            this.ChangeTimeToOut(timeToOut);
            // startNow sets the start to MinValue, so the first IsTimeout already reports true.
            // Otherwise counting starts now.
            if (startNow) StartTime = DateTime.MinValue; else StartTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Konstruktor sluzacy do mierzenia czasu w roznych konwencjach.
        /// </summary>
        /// <param name="timeUnitsToOut">Czas uplywu w wybranych jednostkach</param>
        /// <param name="timeUnit">Jednostka czasu</param>
        /// <param name="startNow">Zacznij mierzyc czas od razu po utworzeniu obiektu</param>
        public Timeout(double timeUnitsToOut, ETimeUnit timeUnit, bool startNow)
        {
            this.ChangeTimeToOut(timeUnitsToOut, timeUnit);
            if (startNow) StartTime = DateTime.MinValue; else StartTime = DateTime.UtcNow;
        }

        public Timeout(TimeSpan timeToOutMin, TimeSpan timeToOutMax, bool startNow)
        {
            TTOMin = timeToOutMin;
            TTOMax = timeToOutMax;

            // A maximum below the minimum is raised to it, which keeps the range passed to
            // Random.Next valid.
            if (TTOMax < TTOMin) TTOMax = TTOMin;

            // Reset draws the first random span and starts the clock. startNow may then move the
            // start back.
            this.Reset();

            if (startNow) StartTime = DateTime.MinValue;
        }

        /// <summary>
        /// Sprawdza czy wystapil timeout
        /// </summary>
        /// <param name="checkAndReset">Zresetuj jesli jest timeout</param>
        /// <returns></returns>
        public bool IsTimeout(bool checkAndReset)
        {
            // The comparison is strict, so an elapsed time exactly equal to the span is not yet a
            // timeout.
            bool myRet = (DateTime.UtcNow - StartTime) > TimeToOut;
            if (myRet & checkAndReset) this.Reset();
            return myRet;
        }

        /// <summary>
        /// Sprawdza czy wystapil timeout
        /// </summary>
        /// <returns></returns>
        public bool IsTimeout()
        {
            // Resets on timeout, so each call that returns true starts a new period.
            return IsTimeout(true);
        }


        /// <summary>
        /// Resetuje czas oczekiwania na timeout. 
        /// </summary>
        public void Reset()
        {
            StartTime = DateTime.UtcNow;

            // A random span is drawn only when a minimum is set. The +1 makes the maximum
            // inclusive: min 1000 ms and max 3000 ms gives 1000 to 3000 ms. With a zero minimum
            // the span is left unchanged.
            if (TTOMin != TimeSpan.Zero) TimeToOut = TimeSpan.FromMilliseconds(RND.Next((int)TTOMin.TotalMilliseconds, (int)TTOMax.TotalMilliseconds + 1));
        }

        public void SetNow()
        {
            // Makes the next check report a timeout.
            StartTime = DateTime.MinValue;
        }

        /// <summary>
        /// The random range is not cleared here, so with a minimum set the next Reset replaces this
        /// span.
        /// </summary>
        public void ChangeTimeToOut(TimeSpan timeToOut)
        {
            TimeToOut = timeToOut;
        }

        public void ChangeTimeToOut(double timeUnitsToOut, ETimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case ETimeUnit.MLSEC: TimeToOut = TimeSpan.FromMilliseconds(timeUnitsToOut); break;
                case ETimeUnit.SEC: TimeToOut = TimeSpan.FromSeconds(timeUnitsToOut); break;
                case ETimeUnit.MIN: TimeToOut = TimeSpan.FromMinutes(timeUnitsToOut); break;
                case ETimeUnit.HOUR: TimeToOut = TimeSpan.FromHours(timeUnitsToOut); break;
                case ETimeUnit.DAY: TimeToOut = TimeSpan.FromDays(timeUnitsToOut); break;
            }

            // Clearing the range stops later Reset calls from overwriting the span set above. An
            // unknown unit leaves the span as it was.
            TTOMin = TimeSpan.Zero;
            TTOMax = TimeSpan.Zero;
        }
    }
}

/*
 * Decides whether to show the app rating page and logs each decision with all its inputs. It
 * returns true only when more than ten days have passed since first launch and there have been at
 * least ten logins, and then only if the app was never rated or was last rated more than 365 days
 * ago.
 */
using System;
using FentaTo.Log;

namespace MyCar
{
    public class AppRatingHelper
    {
        public const int AskAfterSuccessfulLogin = 10;
        public static readonly TimeSpan AskAgainAfter = TimeSpan.FromDays(365);
        public static readonly TimeSpan AskFirstTimeAfterTime = TimeSpan.FromDays(10);

        /// <summary>
        /// Check if rating page should be shown.
        /// </summary>
        public static bool ShouldShowAppRatingPage(DateTime now, DateTime? lastRateDate, int loginCount, DateTime firstLaunchTime)
        {
            bool ret = false;

            // Both checks are strict about time: exactly 10 days after first launch still gives
            // false, even with 50 logins.
            if ((now - firstLaunchTime > AskFirstTimeAfterTime) && loginCount >= AskAfterSuccessfulLogin)
            {
                if (lastRateDate != null)
                {
                    TimeSpan? differenceDates = now - lastRateDate;

                    // For example, a last rating 400 days ago gives true, while one exactly 365
                    // days ago gives false.
                    ret = differenceDates != null && differenceDates > AskAgainAfter;
                }
                else
                {
                    ret = true;
                }
            }

            Logs.Log(Logs.LogLevel.Information, args: new object[] { now, lastRateDate, loginCount, firstLaunchTime, ret }, msgFormat: "now={0}, lastRateDate={1}, loginCount={2}, firstLaunchTime={3}, result={4}");

            return ret;
        }
    }
}

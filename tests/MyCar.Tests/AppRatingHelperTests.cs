using System;
using Xunit;

namespace MyCar.Tests
{
    public class AppRatingHelperTests
    {
        static readonly DateTime Now = new DateTime(2024, 6, 1, 12, 0, 0);

        [Theory]
        [InlineData(11, 10, true)]   // both gates passed, never rated
        [InlineData(10, 10, false)]  // exactly 10 days since first launch is not more than 10
        [InlineData(11, 9, false)]   // too few logins
        public void BothGatesMustPassForAUserWhoNeverRated(int daysSinceFirstLaunch, int loginCount, bool expected)
        {
            Assert.Equal(expected, AppRatingHelper.ShouldShowAppRatingPage(Now, null, loginCount, Now.AddDays(-daysSinceFirstLaunch)));
        }

        [Theory]
        [InlineData(365, false)]     // a year ago, not more: still waits
        [InlineData(366, true)]
        public void AUserWhoRatedIsAskedAgainOnlyAfterMoreThanAYear(int daysSinceRating, bool expected)
        {
            Assert.Equal(expected, AppRatingHelper.ShouldShowAppRatingPage(Now, Now.AddDays(-daysSinceRating), 50, Now.AddDays(-800)));
        }
    }
}

/*
 * Drives the whole app through PhoneFixture: a first start and its login bookkeeping, the rating
 * page that a due login opens modally with its send, cancel and failed-send paths, and a push
 * shown as a notification page. StartApp returns once the login count has risen, and pages that
 * appear later are waited for with WaitFor. Taps, clicks and text changes on pages go through
 * OnMain, the platform's main thread.
 */
using System;
using System.Globalization;
using System.Linq;
using AppsLibrary.Cache;
using Galtavan.Requests;
using MyCar.Pages;
using MyCar.Shared.Firebase;
using MyCar.ViewModels;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace MyCar.Tests
{
    [Collection("Phone")]
    public class AppTests
    {
        readonly PhoneFixture Phone;

        public AppTests(PhoneFixture phone) { Phone = phone; }

        [Fact]
        public void StartLogsInLoadsTheCachesAndCountsTheLogin()
        {
            // A new store, so the login that StartApp waits for turns the count into 1 and records
            // the first launch time.
            var store = new PhoneParamStore(null);
            App app = Phone.StartApp(store);

            Assert.Equal("1", store[App.LoginCountKey]);
            Assert.NotNull(store[App.FirstLaunchTimeKey]);
            Assert.Contains(RequestType.Login, Phone.Server.Received());
            Assert.NotEmpty(CacheMgr.GetVehicles().Vehicles);
            // The first login is too early to ask for a rating.
            Assert.Empty(Phone.OnMain(() => app.MainPage.Navigation.ModalStack.ToList()));
        }

        /// <summary>
        /// A store that passes both gates at the next login, so the app shows the rating page.
        /// </summary>
        static PhoneParamStore DueForRating()
        {
            // First launch 11 days back and 9 logins: the login in StartApp makes 10, which with
            // more than 10 days passes both gates, as in the first AppRatingHelperTests case.
            var store = new PhoneParamStore(null);
            store[App.FirstLaunchTimeKey] = DateTime.Now.AddDays(-11).ToString("o", CultureInfo.InvariantCulture);
            store[App.LoginCountKey] = "9";
            return store;
        }

        AppRatingPage RatingPageOf(App app)
        {
            // The page is pushed some time after the login, so the top of the modal stack is
            // polled until it is an AppRatingPage.
            PhoneFixture.WaitFor(() => Phone.OnMain(() => app.MainPage.Navigation.ModalStack.LastOrDefault()) is AppRatingPage, "rating page");
            return (AppRatingPage)Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Last());
        }

        void TapStar(AppRatingPage page, int star)
        {
            Phone.OnMain(() =>
            {
                // Child 2 of RatingLayout is the star grid and star n is its child n-1; running
                // its tap command acts as a tap, and the wait below holds until the review panel
                // is visible and fully opaque.
                var stars = (Grid)page.FindByName<StackLayout>("RatingLayout").Children[2];
                var tap = (TapGestureRecognizer)stars.Children[star - 1].GestureRecognizers[0];
                tap.Command.Execute(tap.CommandParameter);
            });
            var review = page.FindByName<Grid>("ReviewLayout");
            PhoneFixture.WaitFor(() => Phone.OnMain(() => review.IsVisible && review.Opacity == 1), "review panel");
        }

        void Click(AppRatingPage page, string button)
        {
            Phone.OnMain(() => ((IButtonController)page.FindByName<Button>(button)).SendClicked());
        }

        [Fact]
        public void RatingSentReachesTheServerClosesThePageAndRecordsTheDate()
        {
            var store = DueForRating();
            App app = Phone.StartApp(store);
            AppRatingPage page = RatingPageOf(app);
            var vm = (AppRatingViewModel)page.BindingContext;

            TapStar(page, 4);
            Assert.Equal(4, vm.Rating);
            Assert.True(vm.FourthStarSelected && !vm.FifthStarSelected);
            Assert.False(page.FindByName<StackLayout>("RatingLayout").IsVisible);

            // The spaces around the review are trimmed before it is sent, as the assertion on the
            // received request shows.
            Phone.OnMain(() => page.FindByName<Editor>("ReviewEditor").Text = "  Dobra aplikacja  ");
            Click(page, "BtnSend");

            PhoneFixture.WaitFor(() => Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Count) == 0, "rating page closed");
            UserRatingRequest sent = Phone.Server.Ratings().Last();
            Assert.Equal(4, sent.Rating);
            Assert.Equal("Dobra aplikacja", sent.Review);
            // A stored rating date starts the wait of more than a year before the next prompt.
            Assert.NotNull(store[App.LastRateDateKey]);
            Assert.False(vm.IsBusy);
        }

        [Fact]
        public void RatingCancelledClosesThePageWithoutARatingDate()
        {
            var store = DueForRating();
            App app = Phone.StartApp(store);
            AppRatingPage page = RatingPageOf(app);

            TapStar(page, 2);
            Click(page, "BtnCancel");

            PhoneFixture.WaitFor(() => Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Count) == 0, "rating page closed");
            Assert.Null(store[App.LastRateDateKey]);
        }

        [Fact]
        public void AFailedRatingSendShowsTheRetryAlertAndKeepsThePage()
        {
            // A second server of its own, so stopping it leaves the fixture's shared server
            // running for the other tests.
            var server = new GaltavanServer.GaltavanServer(GaltavanServer.ServerData.Load(GaltavanServer.GaltavanServer.DefaultDataFile));
            server.Start();
            string alert = null;
            // Records the alert's message and its two button captions joined by bars, compared as
            // one string below.
            Action<AlertArguments> shown = a => alert = a.Message + "|" + a.Accept + "|" + a.Cancel;
            Phone.Platform.AlertShown += shown;
            try
            {
                var store = DueForRating();
                App app = Phone.StartApp(store, server);
                AppRatingPage page = RatingPageOf(app);
                TapStar(page, 5);

                // The server goes down only after the page is up, so only the send fails.
                server.Stop();
                Click(page, "BtnSend");

                PhoneFixture.WaitFor(() => alert != null, "alert");
                Assert.Equal("Wystąpił problem podczas wysyłania danych|Próbuj ponownie|Anuluj", alert);
                Assert.Same(page, Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Single()));
                Assert.Null(store[App.LastRateDateKey]);
            }
            finally
            {
                // Unhooked and stopped in finally so that a failure partway does not leave the
                // handler or this server behind for later tests.
                Phone.Platform.AlertShown -= shown;
                server.Stop();
            }
        }

        [Fact]
        public void APushIsShownAsANotificationPageThatClosesWithItsButton()
        {
            var store = new PhoneParamStore(null);
            // The app is built but never started, so no login runs; ShowPush alone opens the page.
            App app = Phone.OnMain(() => new App(Phone.CacheDir, store.Store, null, null, null, null, null, null, "", "", "", "", "", ""));

            Phone.OnMain(() => app.ShowPush(new PushNotification { Title = "Alarm", Text = "<b>WX 1234</b> opuścił strefę" }));
            var page = Assert.IsType<NotificationPage>(Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Single()));
            // Child 0 of the page's grid is the title label and child 1 a scroll view holding the
            // text label, whose markup arrives unchanged.
            var grid = (Grid)page.Content;
            Assert.Equal("Alarm", ((Label)grid.Children[0]).Text);
            Assert.Equal("<b>WX 1234</b> opuścił strefę", ((Label)((ScrollView)grid.Children[1]).Content).Text);

            Phone.OnMain(() => ((IButtonController)grid.Children.OfType<ImageButton>().Single()).SendClicked());
            PhoneFixture.WaitFor(() => Phone.OnMain(() => app.MainPage.Navigation.ModalStack.Count) == 0, "notification page closed");
        }
    }
}

/*
 * Holds the platform's callbacks and connection settings until OnStart. OnStart records the first
 * launch time, initializes the cache library with those callbacks and points the dispatcher, web
 * API and analytics at their URLs. It then starts an asynchronous login. When the login ends with
 * Ok, LoginComplete counts it on the UI thread and pushes the rating page if AppRatingHelper says
 * so. The three param keys go through the same local param store the cache library is given, and
 * the rating view model's messages store the rating time and close the page.
 */
using System;
using System.Globalization;
using System.IO;
using AppsLibrary;
using AppsLibrary.Cache;
using AppsLibrary.Communication;
using AppsLibrary.Communication.MyCarWebService;
using AppsLibrary.Communication.MyCarWebService.RequestObjects;
using FentaTo.Measurement;
using FentaTo.Measurement.MyCarMeasurement;
using MyCar.Pages;
using MyCar.Shared.Firebase;
using MyCar.ViewModels;
using Xamarin.Forms;

namespace MyCar
{
    /// <summary>
    /// Start of the app: sets the library going with what the platform gives it, logs in, and
    /// shows the rating and push pages over a plain main page.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// The key under which the first launch time is stored, as a round-trip ("o") string.
        /// </summary>
        public const string FirstLaunchTimeKey = "FirstLaunchTime";
        /// <summary>
        /// The key under which the number of successful logins is stored, as decimal text.
        /// </summary>
        public const string LoginCountKey = "LoginCount";
        /// <summary>
        /// The key under which the time a review was sent is stored, as a round-trip string.
        /// </summary>
        public const string LastRateDateKey = "LastRateDate";

        /// <summary>
        /// These are kept from the constructor because CacheMgr.Initialize and the URL setup run
        /// only in OnStart.
        /// </summary>
        private readonly string CacheDirectory;
        private readonly CacheMgr.DLocalParamStore LocalParamStore;
        private readonly CacheImages.GetMemoryInfoD GetMemoryInfo;
        private readonly CacheImages.CreateImageD CreateImage;
        private readonly CacheImages.LoadImageD LoadImage;
        private readonly CacheImages.SaveImageD SaveImage;
        private readonly CacheImages.GetImageCopyD GetImageCopy;
        private readonly CacheImages.ReleaseImageD ReleaseImage;
        private readonly string DispatcherUrl;
        private readonly string WebApiUrl;
        private readonly string AnalyticsUrl;
        private readonly string Client;
        private readonly string Login;
        private readonly string Password;

        /// <summary>
        /// The platform gives the local parameter store and its image handling; the memory info
        /// and the release may be null.
        /// </summary>
        public App(string cacheDirectory, CacheMgr.DLocalParamStore localParamStore,
            CacheImages.GetMemoryInfoD getMemoryInfo, CacheImages.CreateImageD createImage, CacheImages.LoadImageD loadImage,
            CacheImages.SaveImageD saveImage, CacheImages.GetImageCopyD getImageCopy, CacheImages.ReleaseImageD releaseImage,
            string dispatcherUrl, string webApiUrl, string analyticsUrl, string client, string login, string password)
        {
            // The constructor only stores these values; nothing is initialized until OnStart.
            CacheDirectory = cacheDirectory;
            LocalParamStore = localParamStore;
            GetMemoryInfo = getMemoryInfo;
            CreateImage = createImage;
            LoadImage = loadImage;
            SaveImage = saveImage;
            GetImageCopy = getImageCopy;
            ReleaseImage = releaseImage;
            DispatcherUrl = dispatcherUrl;
            WebApiUrl = webApiUrl;
            AnalyticsUrl = analyticsUrl;
            Client = client;
            Login = login;
            Password = password;

            // A blank page is set so that the modal rating and push pages have a Navigation to
            // push onto.
            MainPage = new ContentPage();

            // Sending a review stores the current time in round-trip format, which LoginComplete
            // parses back, and then closes the rating page.
            MessagingCenter.Subscribe<AppRatingViewModel>(this, AppRatingViewModel.ReviewSentMessageKey, vm =>
            {
                WriteParam(LastRateDateKey, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
                MainPage.Navigation.PopModalAsync();
            });
            // Cancelling closes the rating page without storing a date, so the page can be offered
            // again later.
            MessagingCenter.Subscribe<AppRatingViewModel>(this, AppRatingViewModel.ReviewSentCancelledMessageKey, vm => MainPage.Navigation.PopModalAsync());
        }

        protected override void OnStart()
        {
            // ReadParam returns "" when the store holds no value. The first launch time is
            // therefore written only once and kept on later starts.
            if (ReadParam(FirstLaunchTimeKey) == "")
                WriteParam(FirstLaunchTimeKey, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));

            // The cache must be initialized before the login below, since the login goes through
            // CacheMgr.
            CacheMgr.Initialize(CacheDirectory, Path.DirectorySeparatorChar.ToString(), LocalParamStore, GetMemoryInfo, CreateImage, LoadImage, SaveImage, GetImageCopy, ReleaseImage);
            // The map sizes that CacheImages declares as its defaults.
            CacheMgr.SetMapsProperty(300, 300, 15, 100, 13);
            // The dispatcher, web API and analytics endpoints are set before the login request is
            // sent.
            CommRequestMgr.SetDispatcherUrl(DispatcherUrl);
            MyCarWebService.Instance.SetWebApiUrl(WebApiUrl);
            MeasurementSender.EndPoint = AnalyticsUrl;
            // Each start passes a new Guid here, so this id differs on every launch.
            MyCarMeasurement.Initialize(Guid.NewGuid().ToString(), Galtavan.Requests.MyCarVersion.Version.ToString(), "MyCar", CultureInfo.CurrentCulture.Name);
            // The login runs in the background, and LoginComplete receives the finished request.
            CacheMgr.LoginAsync(Client, Login, Password, "", NotificationDeviceType.None, LoginComplete);
        }

        private void LoginComplete(Request request)
        {
            // A failed login shows nothing and leaves the login count unchanged.
            if (request.ResultCode != Galtavan.Requests.ResultCodes.Ok)
                return;

            // Param access and the page push are moved to the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // A missing or unreadable count parses as 0, so the first successful login stores
                // 1, the next 2, and so on.
                int.TryParse(ReadParam(LoginCountKey), out int loginCount);
                loginCount++;
                WriteParam(LoginCountKey, loginCount.ToString());

                // This uses Parse rather than TryParse because OnStart writes this value in
                // round-trip format before the login starts.
                DateTime firstLaunchTime = DateTime.Parse(ReadParam(FirstLaunchTimeKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                DateTime? lastRateDate = null;
                // With no stored rating date, lastRateDate stays null and is passed as null.
                if (DateTime.TryParse(ReadParam(LastRateDateKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime rated))
                    lastRateDate = rated;

                if (AppRatingHelper.ShouldShowAppRatingPage(DateTime.Now, lastRateDate, loginCount, firstLaunchTime))
                    MainPage.Navigation.PushModalAsync(new AppRatingPage());
            });
        }

        /// <summary>
        /// Shows a push the platform received; the page's close button takes it away.
        /// </summary>
        public void ShowPush(PushNotification push)
        {
            // The close callback pops the modal page that was just pushed.
            MainPage.Navigation.PushModalAsync(new NotificationPage(push.Title, push.Text, () => MainPage.Navigation.PopModalAsync()));
        }

        /// <summary>
        /// Starts from "" and falls back to "" when the store sets null, so callers never get null.
        /// </summary>
        private string ReadParam(string name)
        {
            string value = "";
            LocalParamStore(name, CacheMgr.ELocalParamOeration.Read, ref value);
            return value ?? "";
        }

        private void WriteParam(string name, string value)
        {
            // The store delegate takes the value by ref for both reading and writing.
            LocalParamStore(name, CacheMgr.ELocalParamOeration.Write, ref value);
        }
    }
}

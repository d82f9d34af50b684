// Stands in for the phone platform's Xamarin.Forms services (what Forms.Init sets on a phone):
// Device.PlatformServices with its main thread, animation ticker and timers, the system
// resources, and the delivery of alerts to the screen.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class PhonePlatformServices : IPlatformServices
    {
        readonly BlockingCollection<Action> MainQueue = new BlockingCollection<Action>();
        readonly Thread MainThread;
        readonly ConcurrentDictionary<Timer, bool> Timers = new ConcurrentDictionary<Timer, bool>();

        public static PhonePlatformServices Current { get; private set; }

        public event Action<AlertArguments> AlertShown;

        PhonePlatformServices()
        {
            MainThread = new Thread(MainLoop) { IsBackground = true, Name = "Main" };
            MainThread.Start();
        }

        /// <summary>
        /// Sets the services up once per process, as Forms.Init does on a phone.
        /// </summary>
        public static PhonePlatformServices Init()
        {
            if (Current == null)
            {
                Current = new PhonePlatformServices();
                Device.PlatformServices = Current;
                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
                MessagingCenter.Subscribe<Page, AlertArguments>(Current, Page.AlertSignalName, (page, alert) =>
                {
                    Current.AlertShown?.Invoke(alert);
                    // On a phone the alert stays open until the user taps a button.
                    alert.SetResult(false); // each alert is answered with its cancel button
                });
            }
            return Current;
        }

        /// <summary>
        /// Marks the app's main page as shown on screen, so its alerts are delivered here.
        /// </summary>
        public void Attach(Application app)
        {
            app.MainPage.IsPlatformEnabled = true;
        }

        void MainLoop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext(this));
            foreach (Action action in MainQueue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
        }

        class MainContext : SynchronizationContext
        {
            readonly PhonePlatformServices Owner;
            public MainContext(PhonePlatformServices owner) { Owner = owner; }
            public override void Post(SendOrPostCallback d, object state) { Owner.BeginInvokeOnMainThread(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state) { Owner.InvokeOnMainThread(() => { d(state); return 0; }); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>
        /// Runs func on the main thread and waits for its result.
        /// </summary>
        public T InvokeOnMainThread<T>(Func<T> func)
        {
            if (!IsInvokeRequired)
                return func();
            var done = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public bool IsInvokeRequired => Thread.CurrentThread != MainThread;

        public void BeginInvokeOnMainThread(Action action)
        {
            MainQueue.Add(action);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker(this);
        }

        /// <summary>
        /// Sends the animation signals every 16 ms on the main thread while animations run.
        /// </summary>
        class PhoneTicker : Ticker
        {
            readonly PhonePlatformServices Owner;
            Timer Timer;

            public PhoneTicker(PhonePlatformServices owner) { Owner = owner; }

            protected override void EnableTimer()
            {
                Timer = new Timer(_ => Owner.BeginInvokeOnMainThread(() => SendSignals()), null, 0, 16);
            }

            protected override void DisableTimer()
            {
                Timer?.Dispose();
                Timer = null;
            }
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Fixed sizes; on Android the named sizes follow the device's font scale.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        /// <summary>
        /// Always Light, where Android reports the system's light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // On Android this returns the app's isolated storage instead of throwing.
            throw new NotSupportedException("No isolated storage on the phone stand-in");
        }

        public void OpenUriAction(Uri uri)
        {
            // Only prints the URI; Android opens it in another app.
            Console.WriteLine("Open " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // Running timers are kept here so the collector does not stop them.
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback() && Timers.TryRemove(timer, out bool _))
                    timer.Dispose();
            }), null, Timeout.Infinite, Timeout.Infinite);
            Timers[timer] = true;
            timer.Change(interval, interval);
        }

        public string RuntimePlatform => Device.Android;

        public void QuitApplication()
        {
            MainQueue.CompleteAdding();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Always 0 by 0, where Android measures the native view.
            return new SizeRequest(new Size(0, 0));
        }
    }

    /// <summary>
    /// Stands in for the phone's system resources (Xamarin.Forms ISystemResourcesProvider): no
    /// system styles.
    /// </summary>
    public class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}

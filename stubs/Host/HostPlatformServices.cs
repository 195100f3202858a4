// Stand-in host: the services that Xamarin.Forms' Android platform gives Xamarin.Forms.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TorveNia.Host
{
    class HostPlatformServices : IPlatformServices
    {
        private static readonly HttpClient _httpClient = new HttpClient();
        private readonly MainThread _mainThread;

        public HostPlatformServices(MainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public bool IsInvokeRequired => !_mainThread.IsCurrent;

        /// <summary>
        /// The theme is always Light here, unlike Android, which reads the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            _mainThread.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new HostTicker(_mainThread);
        }

        /// <summary>
        /// Xamarin.Forms.Xaml is named even before it is loaded: DependencyService finds the XAML
        /// resource loader there.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly)
                .Distinct()
                .ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 12,
                NamedSize.Medium => 16,
                NamedSize.Large => 20,
                _ => 14
            };
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Every view measures as zero here, unlike Android, which measures the native view
            // through its renderer.
            return new SizeRequest(Size.Zero);
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return _httpClient.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // No isolated storage here, unlike Android, which gives the app's store.
            throw new NotSupportedException("The stand-in host keeps no isolated storage.");
        }

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine($"[Öffnen] {uri}");
        }

        public void QuitApplication()
        {
            Environment.Exit(0);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _mainThread.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
        }
    }
}

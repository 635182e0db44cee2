using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    /// <summary>
    /// Plain stand-in for a phone platform's services: main-thread calls go to the platform's
    /// MainThread, and timers tick there too.
    /// </summary>
    public class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient httpClient = new HttpClient();

        public bool IsInvokeRequired => !Platform.MainThread.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => "Console";

        public void BeginInvokeOnMainThread(Action action)
        {
            Platform.MainThread.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new TimerTicker();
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
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Large:
                case NamedSize.Title:
                    return 20;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return httpClient.GetStreamAsync(uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Real platforms return an isolated storage file here, but this stub throws on every
            // call.
            throw new NotSupportedException("The console platform has no isolated storage");
        }

        public void OpenUriAction(Uri uri)
        {
            // A real platform opens the URI with the system's handler, but this stub only prints
            // it.
            Console.WriteLine(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication()
        {
            Environment.Exit(0);
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // A real platform measures the native control, but this stub returns an empty size
            // request.
            return new SizeRequest();
        }
    }
}

// Stand-in for a Xamarin.Forms desktop platform: the Device.PlatformServices that a platform's
// Forms.Init() would set, so views can be built, sized and painted in a desktop process.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsPlatform
{
    public class DesktopPlatform : IPlatformServices
    {
        public static void Init()
        {
            Device.PlatformServices = new DesktopPlatform();
        }

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.GTK;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action)
        {
            // Runs the action at once on the calling thread, whereas Xamarin.Forms platforms post
            // it to the UI thread.
            action();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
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
                case NamedSize.Large:
                case NamedSize.Subtitle:
                    return 18;
                case NamedSize.Title:
                case NamedSize.Header:
                    return 24;
                default:
                    return 14;
            }
        }

        /// <summary>
        /// There are no native controls here, so a control asks for no room of its own.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }

        /// <summary>
        /// From here down every member throws NotSupportedException, including tickers, timers,
        /// hashing and streams, where a real platform implements each of them.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}

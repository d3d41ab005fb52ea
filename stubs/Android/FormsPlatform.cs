// Plain stand-in for Xamarin.Forms' Android platform (Forms.Init, FormsApplicationActivity) and for
// XLabs' XFormsApplicationDroid: Init hands Xamarin.Forms the platform services of this machine,
// and the phone's Screen shows what the loaded application displays.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>What this machine offers Xamarin.Forms; what no job calls is not supported.</summary>
    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => Device.Android;

        /// <summary>Runs the action at once, one at a time with what the screen does.</summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            // Unlike Xamarin.Forms on Android, which posts the action to the main looper and
            // returns at once, this runs the action before returning, under the screen's lock, and
            // then redraws if the page changed.
            Phone.Screen.OnMainThread(() =>
            {
                action();
                Phone.Screen.ShowIfPageChanged();
            });
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            // This only sets Application.Current, whereas Xamarin.Forms' own LoadApplication also
            // shows the application's main page.
            Application.Current = application;
        }
    }
}

namespace XLabs.Forms
{
    public class XFormsApplicationDroid : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
    }
}

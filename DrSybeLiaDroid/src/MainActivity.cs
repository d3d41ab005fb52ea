/*
 * Android entry point: launches as the portrait-locked main activity, sets up Xamarin.Forms and
 * the OxyPlot renderer, then hands control to the shared App.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using XLabs.Forms;
using Dr.SybeLia;
using OxyPlot.Xamarin.Forms.Platform.Android;

namespace Dr.SybeLia.Droid
{
    [Activity(
            Label = "Peak Form",
            MainLauncher = true,
            Icon = "@drawable/icon",
            ScreenOrientation = ScreenOrientation.Portrait
        )]
    public class MainActivity : XFormsApplicationDroid
    {
        public MainActivity(): base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms must be initialized before any Forms page or App object is created.
            Xamarin.Forms.Forms.Init(this, bundle);
            PlotViewRenderer.Init();

            // App is built only after both Init calls, so its pages start with Forms and plot
            // support ready.
            LoadApplication(new App());
        }
    }
}

// Plain stand-in for Android's own API: only what MainActivity, the app's platform services and the
// device program call. The app's assets are read from the Assets folder beside the running program.
using System;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content
{
    public class Context
    {
        public AssetManager Assets { get; } = new AssetManager();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>What Android's system does when it creates the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

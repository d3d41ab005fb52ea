using Xamarin.Forms;

[assembly: Dependency(typeof(Dr.SybeLia.Droid.BaseUrl))]
namespace Dr.SybeLia.Droid
{
    /// <summary>
    /// Android's part of IBaseUrl: the tutorial's pages resolve their links in the app's assets.
    /// </summary>
    public class BaseUrl : IBaseUrl
    {
        public string Get()
        {
            return "file:///android_asset/";
        }
    }
}

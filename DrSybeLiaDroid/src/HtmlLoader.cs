using System.IO;
using Xamarin.Forms;

[assembly: Dependency(typeof(Dr.SybeLia.Droid.HtmlLoader))]
namespace Dr.SybeLia.Droid
{
    /// <summary>
    /// Android's part of ILoadHtml: the text of a file from the app's assets.
    /// </summary>
    public class HtmlLoader : ILoadHtml
    {
        public string LoadHtml(string filename)
        {
            using (var reader = new StreamReader(Forms.Context.Assets.Open(filename)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

/*
 * Collects an email address into the shared DataHolder singleton, checks it against a regex, and
 * posts it as a form to a logging endpoint. The button handler records whether the server replied
 * "OK", saves DataHolder on a background task, and opens MainPage. The constructor goes straight
 * to MainPage when a valid email is already held.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Dr.SybeLia
{
	public partial class LoginPage : ContentPage
	{
		public LoginPage ()
		{
			InitializeComponent ();
            // The push is not awaited, so navigation starts while the constructor returns.
            if (!string.IsNullOrEmpty(DataHolder.Instance.email) && IsValidEmail(DataHolder.Instance.email))
                this.Navigation.PushAsync(new MainPage());
		}
	    public async void btnOkClicked(object sender, EventArgs e)
	    {
            if (IsValidEmail(DataHolder.Instance.email))
            {
                string response = null;
                try
                {
                    // Network failures and timeouts are swallowed, leaving response null so the
                    // email is recorded as not stored.
                    response = await MakePostRequest();
                }
                catch (HttpRequestException) { }
                catch (TaskCanceledException) { }
                // Only an exact "OK" body counts as accepted; any other text, including "OK" with
                // surrounding whitespace, or no answer at all, records false.
                if (response == "OK")
                {
                    DataHolder.Instance.eMailStored = true;
                }
                else
                {
                    DataHolder.Instance.eMailStored = false;
                }

                // Save runs on an unawaited thread-pool task, so navigation proceeds at once and
                // exceptions from Save are not observed here.
                var t = new Task(() =>
                {
                    DataHolder.Instance.Save();
                });

                t.Start();

                this.Navigation.PushAsync(new MainPage());
            }
            else
            {
                DisplayAlert("Invalid email", "Please use a valid email address", "OK");
            }
	    }
	    public void eEmailChanged(object sender, EventArgs e)
	    {
	        // Each edit overwrites the shared email, so the button validates the last text
	        // entered.
	        DataHolder.Instance.email = ((Entry)sender).Text;
	    }
        bool IsValidEmail(string email)
        {
            bool ret = false;
            Match match = Regex.Match(email, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");

            if (match.Success)
                ret = true;

            return ret;
        }
        public static async Task<string> MakePostRequest()
        {

            // The form carries two fields: EP=Mail and Email with the current address.
            var urlData = new List<KeyValuePair<string, string>> ();
            urlData.Add (new KeyValuePair<string, string> ("EP", "Mail"));            
            urlData.Add (new KeyValuePair<string, string> ("Email", DataHolder.Instance.email));
            var formBody = new FormUrlEncodedContent(urlData);

            using (var client = new HttpClient())
            using (var response = await client.PostAsync(Environment.GetEnvironmentVariable("MMLOG_URL") ?? "http://203.0.113.10/app/mmLog.php", formBody))
            {
                string res = await response.Content.ReadAsStringAsync();

                return res;
            }
        }
	}
}

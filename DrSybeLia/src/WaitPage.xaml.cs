using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dr.SybeLia
{
	public partial class WaitPage : ContentPage
	{
		/// <summary>
		/// Shows a spinner for 2 seconds, then opens the results page. UI changes are marshalled to
		/// the main thread because the delay runs on a worker.
		/// </summary>
		public WaitPage ()
		{
			InitializeComponent ();
            // No back button, so the user cannot return into the waiting state.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            var task = Task.Factory.StartNew(async () =>
			{
                Device.BeginInvokeOnMainThread(() =>
				{
					// update the UI here, we are in the right context
              	    activity.IsRunning = true;
              	    activity.IsVisible = true;
				});

                await Task.Delay(2000);

                Device.BeginInvokeOnMainThread(() =>
                {
					activity.IsRunning = false;
					activity.IsVisible = false;
					ResultPage resultPage = new ResultPage();

					// update the UI here, we are in the right context
					Navigation.PushAsync(resultPage,true);
                });
            });
		}
	}
}

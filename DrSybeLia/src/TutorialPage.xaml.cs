/*
 * Runs the swipeable tutorial: an embedded image on the first page and five pages of bundled HTML
 * loaded through platform services. The previous and next buttons move by the number in the
 * current page title. The final button records the tutorial as done, saves the shared data and
 * chooses the next screen.
 */
using System;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace Dr.SybeLia
{
    public partial class TutorialPage : CarouselPage
    {
        public TutorialPage()
        {
            InitializeComponent();

            imgPage1.Source = ImageSource.FromResource("Dr.SybeLia.tuto_img1.png");

            // Each HTML page gets the platform base URL so relative resources inside the bundled
            // file resolve. The same pattern repeats for pages 4 to 7.
            HtmlWebViewSource htmlSourcePage3 = new HtmlWebViewSource();
            htmlSourcePage3.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            htmlSourcePage3.Html = DependencyService.Get<ILoadHtml>().LoadHtml("tuto_weight.html");
            wvPage3.Source = htmlSourcePage3;

            HtmlWebViewSource htmlSourcePage4 = new HtmlWebViewSource();
            htmlSourcePage4.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            htmlSourcePage4.Html = DependencyService.Get<ILoadHtml>().LoadHtml("tuto_reps.html");
            wvPage4.Source = htmlSourcePage4;

            HtmlWebViewSource htmlSourcePage5 = new HtmlWebViewSource();
            htmlSourcePage5.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            htmlSourcePage5.Html = DependencyService.Get<ILoadHtml>().LoadHtml("tuto_3times.html");
            wvPage5.Source = htmlSourcePage5;

            HtmlWebViewSource htmlSourcePage6 = new HtmlWebViewSource();
            htmlSourcePage6.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            htmlSourcePage6.Html = DependencyService.Get<ILoadHtml>().LoadHtml("tuto_chart.html");
            wvPage6.Source = htmlSourcePage6;

            HtmlWebViewSource htmlSourcePage7 = new HtmlWebViewSource();
            htmlSourcePage7.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            htmlSourcePage7.Html = DependencyService.Get<ILoadHtml>().LoadHtml("tuto_reco.html");
            wvPage7.Source = htmlSourcePage7;
        }

        // Define a method to execute when the button is clicked
        public void GoToPreviousPage(object sender, EventArgs e)
        {
            // Titles must read like "Page2", with the number equal to the page's zero-based child
            // index, so "Page2" moves back to Children[1]. Any other title format throws
            // FormatException, and on the first page the index would be out of range.
            int currentPage = Convert.ToInt32(CurrentPage.Title.Replace("Page", string.Empty));
            Device.BeginInvokeOnMainThread(() =>
            {
                CurrentPage = base.Children[currentPage - 1];
            });
        }
        public void GoToNextPage(object sender, EventArgs e)
        {
            // Same title rule as above: "Page2" moves on to Children[3], and on the last page the
            // index is out of range.
            int currentPage = Convert.ToInt32(CurrentPage.Title.Replace("Page", string.Empty));
            Device.BeginInvokeOnMainThread(() =>
            {
                CurrentPage = base.Children[currentPage + 1];
            });
        }

        public void btnTryItClicked(object sender, EventArgs e)
        {
            // The flag is set before saving so that the written file records it.
            DataHolder.Instance.TutorialDone = true;
            var TaskSave = new System.Threading.Tasks.Task(() =>
            {
                DataHolder.Instance.Save();
            });
            TaskSave.Start();
            TaskSave.Wait();

            // A stored email goes straight to the main page. Otherwise the login page is offered
            // only when a connection is reported, and offline users also reach the main page.
            if (DataHolder.Instance.eMailStored)
            {
                MainPage mainPage = new MainPage();
                Navigation.PushAsync(mainPage);
            }
            else if (HaveInternetConnection())
            {
                LoginPage loginPage = new LoginPage();
                Navigation.PushAsync(loginPage);
            }
            else
            {
                MainPage mainPage = new MainPage();
                Navigation.PushAsync(mainPage);
            }
        }

        bool HaveInternetConnection()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}

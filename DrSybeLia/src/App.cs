/*
 * Chooses the start page from stored state: the tutorial until it is done, then the main page if
 * an e-mail is stored, otherwise the login page when online and the main page when offline.
 * Resuming repeats the same choice, and going to sleep saves the shared data on a background task.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dr.SybeLia
{
    public class App : Application
    {
        public App()
        {
            if (!DataHolder.Instance.TutorialDone)
            {
                MainPage = new NavigationPage(new TutorialPage());
            }
            else
                if(DataHolder.Instance.eMailStored)
            {
                MainPage = new NavigationPage(new MainPage());
            }
            else
            {
                if (HaveInternetConnection()) 
                {
                    this.MainPage = new NavigationPage(new LoginPage());
                }
                else
                {
                    this.MainPage = new NavigationPage(new MainPage());
                }
            }           
        }

        /// <summary>
        /// Reads the connectivity plugin's state at the moment of the call; it matters only when no
        /// e-mail is stored.
        /// </summary>
        private bool HaveInternetConnection()
        {
            return Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
        }

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {
            // Save runs on a started task, so OnSleep returns before saving ends, and nothing
            // awaits the task or observes its exceptions.
            var t = new Task(() =>
            {
                DataHolder.Instance.Save();
            });
            t.Start();            
        }

        protected override void OnResume()
        {
            // Assigning MainPage builds a new navigation stack, so any page pushed before sleep is
            // replaced on resume.
            if (!DataHolder.Instance.TutorialDone)
            {
                MainPage = new NavigationPage(new TutorialPage());
            }
            else if (DataHolder.Instance.eMailStored)
            {
                MainPage = new NavigationPage(new MainPage());
            }
            else
            {
                if (HaveInternetConnection())
                {
                    this.MainPage = new NavigationPage(new LoginPage());
                }
                else
                {
                    this.MainPage = new NavigationPage(new MainPage());
                }
            }         
        }
    }
}

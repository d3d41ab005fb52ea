// Plain stand-in for a phone: launches an app's main activity as Android does, shows the page it
// displays as text, its elements numbered in order, answers its alerts with their button, and
// carries out what the user does: tap N, type N TEXT, slide N VALUE, sleep and resume. Not a
// renderer: it draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Screen
    {
        public static readonly object Gate = new object();
        public static readonly Dictionary<Type, Func<View, string>> Renderers = new Dictionary<Type, Func<View, string>>();
        public static TextWriter Out = Console.Out;

        static readonly List<Element> _numbered = new List<Element>();
        static Page _shownPage;
        static bool _busy;

        static Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Gate, "Xamarin.SendAlert", (page, alert) =>
            {
                Out.WriteLine("alert: {0} | {1} | [{2}]", alert.Title, alert.Message, alert.Cancel ?? alert.Accept);
                alert.SetResult(alert.Cancel == null);
            });
        }

        /// <summary>Creates the app's main launcher activity, calls OnCreate, then starts the app.</summary>
        public static void Launch(Assembly app)
        {
            Type main = app.GetTypes().First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            OnMainThread(() =>
            {
                ((Activity)Activator.CreateInstance(main)).PerformCreate(null);
                Application.Current.SendStart();
                Show();
            });
        }

        /// <summary>
        /// Runs what the phone's main thread does: one at a time with the screen, and what it awaits
        /// comes back to it afterwards, as to a looper.
        /// </summary>
        public static void OnMainThread(Action action)
        {
            lock (Gate)
            {
                SynchronizationContext outer = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(MainThread.Looper);
                try
                {
                    action();
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(outer);
                }
            }
        }

        class MainThread : SynchronizationContext
        {
            public static readonly MainThread Looper = new MainThread();

            public override void Post(SendOrPostCallback callback, object state) =>
                ThreadPool.QueueUserWorkItem(_ => Device.BeginInvokeOnMainThread(() => callback(state)));
        }

        /// <summary>The page the user sees: inside a navigation page its current page, inside a carousel its current child.</summary>
        public static Page Current
        {
            get
            {
                Page page = Application.Current?.MainPage;
                while (page is NavigationPage || page is CarouselPage)
                    page = page is NavigationPage navigation ? navigation.CurrentPage : ((CarouselPage)page).CurrentPage;
                return page;
            }
        }

        public static void Show()
        {
            lock (Gate)
            {
                _shownPage = Current;
                _shownPage.IsPlatformEnabled = true;
                string names = null;
                for (Element page = _shownPage; page is Page && !(page is NavigationPage); page = page.Parent)
                    names = page.GetType().Name + (string.IsNullOrEmpty(((Page)page).Title) ? "" : " \"" + ((Page)page).Title + "\"") + (names == null ? "" : " > " + names);
                _numbered.Clear();
                Out.WriteLine("== " + names);
                Walk(_shownPage);
            }
        }

        /// <summary>Shows the screen again when the app moved to another page by itself.</summary>
        public static void ShowIfPageChanged()
        {
            if (!_busy && Application.Current != null && Current != _shownPage)
                Show();
        }

        static void Walk(Element element)
        {
            string text = Describe(element);
            if (text != null)
            {
                _numbered.Add(element);
                Out.WriteLine("{0,3}. {1}", _numbered.Count, text);
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Walk(child);
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Layout layout:
                    return layout.BackgroundColor == Color.Default ? null : "background " + layout.BackgroundColor.ToHex();
                case Label label:
                    return "label: " + label.Text;
                case Entry entry:
                    return "entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.Text);
                case Button button:
                    return "button: " + button.Text + (button.BackgroundColor == Color.Default ? "" : " [background " + button.BackgroundColor.ToHex() + "]");
                case Slider slider:
                    return string.Format(CultureInfo.InvariantCulture, "slider: {0} ({1} to {2})", slider.Value, slider.Minimum, slider.Maximum);
                case Image image:
                    Stream stream = (image.Source as StreamImageSource)?.Stream(CancellationToken.None).Result;
                    return "image: " + (stream == null ? image.Source?.ToString() ?? "none" : stream.Length + " bytes");
                case WebView webView:
                    return "web view: " + (webView.Source as HtmlWebViewSource)?.Html?.Trim().Replace('\n', ' ');
                case ActivityIndicator indicator:
                    return "activity indicator: " + (indicator.IsRunning ? "running" : "stopped");
                case View view when Renderers.TryGetValue(view.GetType(), out Func<View, string> render):
                    return render(view);
                default:
                    return null;
            }
        }

        /// <summary>Carries out one line the user entered, then shows the screen again.</summary>
        public static void Do(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            OnMainThread(() =>
            {
                _busy = true;
                try
                {
                    switch (words.FirstOrDefault())
                    {
                        case "tap":
                            ((IButtonController)Numbered(words)).SendClicked();
                            break;
                        case "type":
                            ((Entry)Numbered(words)).Text = words.Length > 2 ? words[2] : string.Empty;
                            break;
                        case "slide":
                            ((Slider)Numbered(words)).Value = double.Parse(words[2], CultureInfo.InvariantCulture);
                            break;
                        case "sleep":
                            Sleep();
                            break;
                        case "resume":
                            Application.Current.SendResume();
                            break;
                        default:
                            Out.WriteLine("commands: tap N, type N TEXT, slide N VALUE, sleep, resume, quit");
                            break;
                    }
                }
                finally
                {
                    _busy = false;
                }
                Show();
            });
        }

        static Element Numbered(string[] words) => _numbered[int.Parse(words[1]) - 1];

        /// <summary>
        /// The user leaves the app: SendSleep runs on a scheduler of its own, so the tasks it starts
        /// queue there too, and this returns once they have finished, as a phone keeps the process a while.
        /// </summary>
        static void Sleep()
        {
            var scheduler = new ConcurrentExclusiveSchedulerPair();
            Task.Factory.StartNew(Application.Current.SendSleep, CancellationToken.None, TaskCreationOptions.None, scheduler.ExclusiveScheduler).Wait();
            scheduler.Complete();
            scheduler.Completion.Wait();
        }
    }
}

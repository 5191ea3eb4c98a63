using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Host;
using Plugin.Toast;
using Rebrickable;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrickManager.Tests
{
    /// <summary>
    /// Starts the app as the host does, against the catalogue stand-in on a free loopback port,
    /// from empty preferences, and taps what a user taps.
    /// </summary>
    public static class TestApp
    {
        public static readonly string CatalogueUrl;

        static TestApp()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            new CatalogueServer(port).Start();
            CatalogueUrl = $"http://127.0.0.1:{port}/api/v3/lego";
        }

        public static void Start()
        {
            Environment.SetEnvironmentVariable("REBRICKABLE_BASE_URL", CatalogueUrl);
            Preferences.Clear();
            UserDialogs.Alerts.Clear();
            UserDialogs.ConfirmAnswer = true;
            Browser.Opened.Clear();
            Email.Composed.Clear();
            CrossToastPopUp.Shown.Clear();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            HeadlessPlatform.Start();
        }

        public static Page CurrentPage => HeadlessPlatform.CurrentPage;

        public static T ViewModel<T>() => (T)CurrentPage.BindingContext;

        public static async Task<T> WaitFor<T>(Func<T> value, Func<T, bool> done = null)
        {
            for (var i = 0; i < 500; i++)
            {
                var v = value();
                if (done == null ? v != null && !v.Equals(default(T)) : done(v))
                {
                    return v;
                }
                await Task.Delay(10);
            }
            throw new TimeoutException("Waited in vain");
        }

        public static Task<TPage> WaitForPage<TPage>() where TPage : Page => WaitFor(() => CurrentPage as TPage);

        public static Task<string> WaitForAlert(string start) => WaitFor(() => UserDialogs.Alerts.FirstOrDefault(a => a.StartsWith(start)));

        public static T Find<T>(Element root, Func<T, bool> match) where T : Element
        {
            if (root is T t && match(t))
            {
                return t;
            }
            return ((IElementController)root).LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(f => f != null);
        }

        /// <summary>
        /// Taps the label or button showing the text, as a user would.
        /// </summary>
        public static void Tap(string text, Element root = null)
        {
            var view = Find<View>(root ?? CurrentPage, v => (v as Label)?.Text == text || (v as Button)?.Text == text);
            if (view is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            // The tap lands on the nearest view, the label itself or one around it, that takes taps.
            while (!view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                view = (View)view.Parent;
            }
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            tap.Command.Execute(tap.CommandParameter);
        }

        /// <summary>
        /// Looks the set up from Home through the intro, up to its set info page.
        /// </summary>
        public static async Task FindSet(string number)
        {
            Tap("Set composer");
            await WaitForPage<Views.Compose.IntroPage>();
            Tap("START A NEW SET");
            await WaitForPage<Views.Compose.StartNewSetPage>();
            Find<Entry>(CurrentPage, e => true).Text = number;
            Tap("FIND");
            await WaitForPage<Views.Compose.SetInfoPage>();
        }

        /// <summary>
        /// Looks the set up and starts collecting it.
        /// </summary>
        public static async Task CollectSet(string number)
        {
            await FindSet(number);
            Tap("CONTINUE");
            await WaitForPage<Views.Compose.PartOverview>();
        }
    }
}

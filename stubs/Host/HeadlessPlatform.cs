// Stand-in for the phone platform (what the Android activity and Xamarin.Forms' renderers do), so
// the app runs headless: main-thread calls run at once, alerts are answered like the user's tap,
// the app's version is handed to Xamarin.Essentials, and the shell's current page is created when
// asked for, as a renderer would.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrickManager;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public static class HeadlessPlatform
    {
        // The version the phone's package manifest would carry.
        public const string Version = "1.2";
        public const string Build = "3";

        public static App Start()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            VersionTracking.Track(Version, Build);

            var app = new App();
            app.MainPage.IsPlatformEnabled = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(app, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} -> {(UserDialogs.ConfirmAnswer ? alert.Accept : alert.Cancel)}");
                alert.SetResult(UserDialogs.ConfirmAnswer);
            });
            return app;
        }

        /// <summary>
        /// The page on top of the shell, its root page created if no renderer has asked for it yet.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                var content = (IShellContentController)Shell.Current.CurrentItem.CurrentItem.CurrentItem;
                var root = content.GetOrCreateContent();
                var stack = Shell.Current.Navigation.NavigationStack;
                return stack.Count > 1 ? stack[stack.Count - 1] : root;
            }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "Headless";
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);
            public void QuitApplication() => Environment.Exit(0);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => new NoImageCache();
        }

        /// <summary>
        /// No renderer loads images here, so the image cache stays empty.
        /// </summary>
        class NoImageCache : IIsolatedStorageFile
        {
            public Task CreateDirectoryAsync(string path) => Task.CompletedTask;
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotSupportedException();
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotSupportedException();
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotSupportedException();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

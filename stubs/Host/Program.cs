// The host's part, as the phone's activity does it: start the app on the headless platform, then
// report where the shell stands.
using System;
using Xamarin.Forms;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            HeadlessPlatform.Start();
            var page = HeadlessPlatform.CurrentPage;
            Console.WriteLine($"Brick Manager started at {Shell.Current.CurrentState.Location}: {page.Title}");
        }
    }
}

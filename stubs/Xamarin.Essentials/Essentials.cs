// Stand-in for the phone services of Xamarin.Essentials (the served package throws for each of them
// off the phone). Only the members Brick Manager calls. Preferences is an in-memory key/value store;
// what the phone would show or open (clipboard, browser, mail) is written to the console and kept
// in the lists below, where a test can read it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static string Get(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool Get(string key, bool defaultValue) => _values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public static void Set(string key, string value) => _values[key] = value;
        public static void Set(string key, bool value) => _values[key] = value;
        public static bool ContainsKey(string key) => _values.ContainsKey(key);
        public static void Remove(string key) => _values.Remove(key);
        public static void Clear() => _values.Clear();
    }

    public static class Clipboard
    {
        static string _text;

        public static Task SetTextAsync(string text)
        {
            _text = text;
            Console.WriteLine("[clipboard] " + text);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(_text);
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Opened.Add(uri);
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static List<EmailMessage> Composed { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(EmailMessage message)
        {
            Composed.Add(message);
            Console.WriteLine($"[mail] to {string.Join(",", message.To)}: {message.Subject}{Environment.NewLine}{message.Body}");
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    /// <summary>
    /// The phone reads these from the installed package; here the host hands them in at start.
    /// </summary>
    public static class VersionTracking
    {
        public static string CurrentVersion { get; private set; }
        public static string CurrentBuild { get; private set; }

        public static void Track(string version, string build)
        {
            CurrentVersion = version;
            CurrentBuild = build;
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    /// <summary>
    /// A fixed phone screen of 1080 by 1920 pixels at density 3.
    /// </summary>
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 3);
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    /// <summary>
    /// Online unless the host (or a test) says otherwise.
    /// </summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}

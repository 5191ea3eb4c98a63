/*
 * Backs the About page. It shows the installed version, opens the project website, and starts
 * email drafts to a fixed recipient: one empty, and one carrying a text dump of the compose tool's
 * stored preferences. Both email commands swallow every exception, so a device without email
 * support, or any other failure, ends silently.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.General
{
    public class AboutViewModel : BaseViewModel
    {
        public ICommand SendEmailCommand { get; }
        public ICommand OpenWebsiteCommand { get; }
        public ICommand SendAppSettingsCommand { get; }

        public AboutViewModel()
        {
            SendEmailCommand = new Command(OnSendEmailCommand);
            OpenWebsiteCommand = new Command(OnOpenWebsiteCommand);
            SendAppSettingsCommand = new Command(OnSendAppSettingsCommand);
        }

        /// <summary>
        /// Read from the platform's version tracking each time the binding asks for it.
        /// </summary>
        public string Version => VersionTracking.CurrentVersion;

        async void OnSendEmailCommand()
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = "About Brick Manager",
                    Body = "",
                    To = new List<string>() { "developer@mail.example" }
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }
        }

        async void OnSendAppSettingsCommand()
        {
            // The dump follows ComposeAllSets. It writes the raw list first, then the SetInfo JSON
            // of each listed set under both the plain key and the key with "-1" appended, then the
            // Set JSON under the same two keys.
            var setsInPreferences = Preferences.Get("ComposeAllSets", "");

            var sb = new StringBuilder();

            sb.AppendLine("ComposeAllSets: " + setsInPreferences);
            sb.AppendLine();

            var setList = setsInPreferences.Split(',', System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var setNumber in setList)
            {
                var setInfoJson = Preferences.Get($"ComposeSetInfo{setNumber}", "");
                // A missing key comes back as an empty string, so the labelled line is still
                // written.
                sb.AppendLine("ComposeSetInfo1: " + setInfoJson);

                var suffixedSetInfoJson = Preferences.Get($"ComposeSetInfo{setNumber}-1", "");
                sb.AppendLine("ComposeSetInfo2-1: " + suffixedSetInfoJson);

            }

            sb.AppendLine();

            foreach (var setNumber in setList)
            {
                var setJson = Preferences.Get($"ComposeSet{setNumber}", "");
                sb.AppendLine("ComposeSet1: " + setJson);

                var suffixedSetJson = Preferences.Get($"ComposeSet{setNumber}-1", "");
                sb.AppendLine("ComposeSet2-1: " + suffixedSetJson);
            }

            // Compose only opens a draft in the mail client; the user still has to send it.
            try
            {
                var message = new EmailMessage
                {
                    Subject = "Brick Manager AppSettings",
                    Body = sb.ToString(),
                    To = new List<string>() { "developer@mail.example" }
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }
        }

        async void OnOpenWebsiteCommand() => await Browser.OpenAsync("https://app-website.example", BrowserLaunchMode.SystemPreferred);
    }
}

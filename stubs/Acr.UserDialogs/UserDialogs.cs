// Stand-in for Acr.UserDialogs (not served here). Only the members Brick Manager calls. Alerts and
// the loading text are written to the console and kept, the loading text until it is hidden; a
// confirm is the user's tap, answered by ConfirmAnswer (OK unless the host or a test says No).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();
        public static List<string> Alerts { get; } = new List<string>();
        public static bool ConfirmAnswer { get; set; } = true;

        public static string Loading { get; private set; }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            Loading = title;
            Console.WriteLine("[loading] " + title);
        }

        public void HideLoading() => Loading = null;

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Alerts.Add(message);
            Console.WriteLine($"[alert] {title}: {message}");
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            Console.WriteLine($"[confirm] {title}: {message} -> {(ConfirmAnswer ? okText : cancelText)}");
            return Task.FromResult(ConfirmAnswer);
        }
    }
}

// Stand-in for the toast plug-in (not served here): the toast is written to the console and kept.
using System;
using System.Collections.Generic;
using Plugin.Toast.Abstractions;

namespace Plugin.Toast.Abstractions
{
    public enum ToastLength { Short, Long }

    public interface IToastPopUp
    {
        void ShowToastSuccess(string message, ToastLength length = ToastLength.Long);
    }
}

namespace Plugin.Toast
{
    public class CrossToastPopUp : IToastPopUp
    {
        public static IToastPopUp Current { get; } = new CrossToastPopUp();
        public static List<string> Shown { get; } = new List<string>();

        public void ShowToastSuccess(string message, ToastLength length = ToastLength.Long)
        {
            Shown.Add(message);
            Console.WriteLine("[toast] " + message);
        }
    }
}

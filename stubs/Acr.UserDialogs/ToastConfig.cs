// Stand-in for Acr.UserDialogs (not served here): what a toast shows.
using System;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public TimeSpan Duration { get; set; }
        public ToastPosition Position { get; set; }
    }
}

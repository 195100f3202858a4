// Stand-in for Acr.UserDialogs (not served here): what a yes/no question asks.
namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }
}

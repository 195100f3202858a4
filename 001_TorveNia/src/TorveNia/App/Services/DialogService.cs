/*
 * Shows user messages through the UserDialogs singleton: a toast at the top for the configured
 * duration, or an alert whose title defaults to "Information".
 */
using Acr.UserDialogs;

namespace TorveNia.App.Services
{
    public static class DialogService
    {
        public static void ShowToast(string message)
        {
            var toastConfig = new ToastConfig(message)
            {
                Duration = AppSettings.ToastDuration,
                Position = ToastPosition.Top
            };

            UserDialogs.Instance.Toast(toastConfig);
        }

        public static void ShowAlert(string message, string title = "Information")
        {
            var alertConfig = new AlertConfig
            {
                Message = message,
                Title = title
            };

            UserDialogs.Instance.Alert(alertConfig);
        }
    }
}

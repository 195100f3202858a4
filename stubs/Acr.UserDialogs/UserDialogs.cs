// Stand-in for Acr.UserDialogs (not served here): dialogs at the console. Toasts and alerts are
// written to standard output; prompts and confirms read their answer line from standard input.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Toast(ToastConfig config)
        {
            Console.WriteLine($"[Toast] {config.Message}");
        }

        public void Alert(AlertConfig config)
        {
            Console.WriteLine($"[Alert] {config.Title}: {config.Message}");
        }

        public Task AlertAsync(AlertConfig config)
        {
            Alert(config);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the message and default text, then reads the answer; the end of input cancels.
        /// </summary>
        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            Console.WriteLine($"[Prompt] {config.Title}: {config.Message} [{config.Text}] ({config.OkText}/{config.CancelText})");
            var line = await Task.Run(Console.ReadLine);
            return new PromptResult(line != null, line ?? "");
        }

        /// <summary>
        /// True when the answer line equals OkText.
        /// </summary>
        public async Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            Console.WriteLine($"[Confirm] {config.Title}: {config.Message} ({config.OkText}/{config.CancelText})");
            var line = await Task.Run(Console.ReadLine);
            return line?.Trim() == config.OkText;
        }
    }
}

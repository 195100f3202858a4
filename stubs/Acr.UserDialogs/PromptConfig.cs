// Stand-in for Acr.UserDialogs (not served here): what a prompt asks, with its default text.
namespace Acr.UserDialogs
{
    public class PromptConfig
    {
        public InputType InputType { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Text { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public bool IsCancellable { get; set; }
    }
}

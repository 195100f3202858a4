// Stand-in for Acr.UserDialogs (not served here): a prompt's answer.
namespace Acr.UserDialogs
{
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }
}

namespace Acr.UserDialogs
{
    /// <summary>
    /// Stand-in for Acr.UserDialogs (not served here): the answer to a prompt; Ok is false when it
    /// was cancelled.
    /// </summary>
    public class PromptResult
    {
        public bool Ok { get; }
        public string Text { get; }

        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }
    }
}

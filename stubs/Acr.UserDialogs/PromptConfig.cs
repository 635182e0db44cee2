namespace Acr.UserDialogs
{
    /// <summary>
    /// Stand-in for Acr.UserDialogs (not served here): what a prompt asks.
    /// </summary>
    public class PromptConfig
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public bool IsCancellable { get; set; }
    }
}

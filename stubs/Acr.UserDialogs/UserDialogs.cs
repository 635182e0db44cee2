using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Stand-in for Acr.UserDialogs (not served here): asks the person at the console. The title
    /// is shown with the starting text in brackets; the line typed is the answer, and input that
    /// has ended cancels.
    /// </summary>
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var buttons = string.Format("{0}: Enter, {1}: end of input", config.OkText ?? "OK", config.CancelText ?? "Cancel");
            Console.WriteLine(string.IsNullOrEmpty(config.Text)
                ? string.Format("{0} ({1})", config.Title, buttons)
                : string.Format("{0} [{1}] ({2})", config.Title, config.Text, buttons));

            var line = Console.ReadLine();
            return Task.FromResult(line == null ? new PromptResult(false, null) : new PromptResult(true, line));
        }
    }
}

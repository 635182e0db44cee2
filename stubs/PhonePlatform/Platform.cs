using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    /// <summary>
    /// Plain stand-in for a phone platform under Xamarin.Forms: it renders nothing. Its UI thread
    /// is MainThread; Init gives Xamarin.Forms its platform services and answers alerts at the
    /// console; Show, called on the main thread, gives the main page the lifecycle a renderer
    /// would: it appears, a page pushed on a NavigationPage appears, and a popped one disappears.
    /// </summary>
    public static class Platform
    {
        public static MainThread MainThread { get; } = new MainThread();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ConsoleDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Platform), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Platform), Page.AlertSignalName, (page, alert) => alert.SetResult(Ask(alert)));
        }

        /// <summary>
        /// Shows the title and message; the answer typed is the accept button's text (any case) or
        /// anything else for cancel, and input that has ended cancels.
        /// </summary>
        private static bool Ask(AlertArguments alert)
        {
            Console.WriteLine(alert.Accept == null
                ? string.Format("{0}: {1} ({2})", alert.Title, alert.Message, alert.Cancel)
                : string.Format("{0}: {1} ({2}/{3})", alert.Title, alert.Message, alert.Accept, alert.Cancel));
            var answer = Console.ReadLine();
            return alert.Accept != null && string.Equals(answer?.Trim(), alert.Accept, StringComparison.OrdinalIgnoreCase);
        }

        public static void Show(Application application)
        {
            Attach(application.MainPage);
            application.MainPage.SendAppearing();
        }

        private static void Attach(Page page)
        {
            page.IsPlatformEnabled = true;

            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (sender, e) =>
                {
                    Attach(e.Page);
                    navigationPage.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()?.SendDisappearing();
                    e.Page.SendAppearing();
                };
                navigationPage.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    navigationPage.CurrentPage.SendAppearing();
                };
            }

            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>())
                Attach(child);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ShoppingList.Host;
using ShoppingList.Presentation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ShoppingList.Tests
{
    /// <summary>
    /// The app as the host's own start runs it. All starts share one data folder, emptied first,
    /// because the app resolves its file store once a process; the console stand-ins read the
    /// answers given to Answer and write what they show to Shown. What a person does and sees
    /// happens on the platform's main thread, as on a phone.
    /// </summary>
    public sealed class RunningApp
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "shoppinglist-tests-" + Environment.ProcessId);

        private readonly StringWriter shown = new StringWriter();

        static RunningApp()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                if (Directory.Exists(DataFolder))
                    Directory.Delete(DataFolder, true);
            };
        }

        public App App { get; }
        public ShellView Shell => (ShellView)App.MainPage;
        public NavigationPage KitchenTab => (NavigationPage)Shell.Children[0];
        public NavigationPage ShoppingTab => (NavigationPage)Shell.Children[1];
        public KitchenListView KitchenView => (KitchenListView)KitchenTab.RootPage;
        public ShoppingView ShoppingView => (ShoppingView)ShoppingTab.RootPage;
        public KitchenListViewModel Kitchen => (KitchenListViewModel)KitchenView.BindingContext;
        public ShoppingViewModel Shopping => (ShoppingViewModel)ShoppingView.BindingContext;
        public string Shown => shown.ToString();

        private RunningApp(string serverAddress)
        {
            Console.SetOut(shown);
            Console.SetIn(new StringReader(string.Empty));
            App = Program.Start(new[] { "--data", DataFolder, "--server", serverAddress ?? "ws://127.0.0.1:" + FreePort() + "/ws" });
        }

        /// <summary>
        /// Starts with the given data.json and updates.json (null: no such file); with no server
        /// address, one on this machine where nothing listens.
        /// </summary>
        public static RunningApp Start(string dataJson = null, string updatesJson = null, string serverAddress = null)
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            Directory.CreateDirectory(DataFolder);
            if (dataJson != null)
                File.WriteAllText(Path.Combine(DataFolder, "data.json"), dataJson);
            if (updatesJson != null)
                File.WriteAllText(Path.Combine(DataFolder, "updates.json"), updatesJson);
            return new RunningApp(serverAddress);
        }

        /// <summary>
        /// Starts again on the data the last app left, as after a stop.
        /// </summary>
        public static RunningApp Restart(string serverAddress = null) => new RunningApp(serverAddress);

        /// <summary>
        /// A data.json of the current version holding these items, each given a new Id.
        /// </summary>
        public static string Data(params string[] items) =>
            "{'Version':1,'Items':[" + string.Join(",", items.Select(x => "{'Id':'" + Guid.NewGuid() + "'," + x + "}")) + "]}";

        /// <summary>
        /// A date as the app stores it: days since 2000-01-01, here counted from today.
        /// </summary>
        public static int Day(int fromToday) => (DateTime.Today.AddDays(fromToday) - new DateTime(2000, 1, 1)).Days;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string ReadData(string filename) => File.ReadAllText(Path.Combine(DataFolder, filename));

        /// <summary>
        /// What the person types at the next prompts and alerts, a line each; after them the input
        /// has ended.
        /// </summary>
        public void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Concat(lines.Select(x => x + "\n"))));

        public static void OnMain(Action action) => PhonePlatform.Platform.MainThread.Send(_ => action(), null);

        public static T OnMain<T>(Func<T> function)
        {
            var result = default(T);
            OnMain(() => { result = function(); });
            return result;
        }

        public static IEnumerable<T> Find<T>(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (var descendant in Find<T>(child))
                    yield return descendant;
            }
        }

        public static string ConnectivityLine(Page page) =>
            OnMain(() => Find<Label>(Find<ConnectivityStateView>(page).Single()).Single().Text);

        /// <summary>
        /// The list's rows as they show, "group: item" each.
        /// </summary>
        public static string[] Rows(ListView list) =>
            OnMain(() => ((IEnumerable<ListCategoryViewModel>)list.ItemsSource).SelectMany(g => g.Select(i => g.DisplayName + ": " + i.NameWithQuantity)).ToArray());

        public static ListView List(Page page) => Find<ListView>(page).Single();

        /// <summary>
        /// Taps the row showing the item's name, as the list reports a tap.
        /// </summary>
        public static void Tap(ListView list, string name)
        {
            OnMain(() =>
            {
                var (group, index) = Locate(list, name);
                list.NotifyRowTapped(group, index, null);
            });
        }

        /// <summary>
        /// Chooses the row's context action with that text.
        /// </summary>
        public static void ContextAction(ListView list, string name, string action)
        {
            OnMain(() =>
            {
                var (group, index) = Locate(list, name);
                var cell = ((ITemplatedItemsList<Cell>)list.TemplatedItems).GetGroup(group)[index];
                ((IMenuItemController)cell.ContextActions.Single(x => x.Text == action)).Activate();
            });
        }

        public static void Toolbar(Page page, string text) => OnMain(() => ((IMenuItemController)page.ToolbarItems.Single(x => x.Text == text)).Activate());

        private static (int, int) Locate(ListView list, string name)
        {
            var groups = ((IEnumerable<ListCategoryViewModel>)list.ItemsSource).ToList();
            for (var group = 0; group < groups.Count; group++)
            {
                var index = groups[group].ToList().FindIndex(x => x.Name == name);
                if (index >= 0)
                    return (group, index);
            }
            throw new ArgumentException("No row " + name);
        }

        public static void Eventually(Func<bool> condition, int seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The condition did not come true in time");
                Thread.Sleep(50);
            }
        }
    }
}

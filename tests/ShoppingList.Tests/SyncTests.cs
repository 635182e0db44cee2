/*
 * Runs the app against a real household server that each test starts on its own loopback port,
 * with a second HouseholdClient standing in for another household member. xUnit builds a new
 * instance for each test, so InitializeAsync starts a fresh server before each test and
 * DisposeAsync stops it afterwards. Tests drive the app through its views and its resume call.
 * They check what the server pushes, the Nonce and LastVersion the app saves in updates.json, and
 * the rows and connectivity line its views show. StartApp must run before any check on app, and
 * DisposeAsync waits on that field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using ShoppingList.Contracts;
using Xunit;

namespace ShoppingList.Tests
{
    /// <summary>
    /// The app against the household server of stubs/, started here on a free port.
    /// </summary>
    public class SyncTests : IAsyncLifetime
    {
        /// <summary>
        /// Fixed item ids, so pushes and saved data can be matched to an item by id.
        /// </summary>
        private static readonly Guid Milk = new Guid("00000000-0000-0000-0000-000000000001");
        private static readonly Guid Bread = new Guid("00000000-0000-0000-0000-000000000002");
        private static readonly Guid Eggs = new Guid("00000000-0000-0000-0000-000000000003");
        /// <summary>
        /// Saved list at version 1 that holds only Milk, in the app's stored form.
        /// </summary>
        private const string MilkData = "{'Version':1,'Items':[{'Id':'00000000-0000-0000-0000-000000000001','n':'Milk','f':true}]}";

        /// <summary>
        /// Chosen once per instance, so each test's server, app address and raw listener share one
        /// port.
        /// </summary>
        private readonly int port = RunningApp.FreePort();
        private WebApplication server;
        private RunningApp app;

        private string Address => "ws://127.0.0.1:" + port + "/ws";

        public Task InitializeAsync()
        {
            // Binds the stub server to the chosen port and raises its log threshold to Warning.
            server = HouseholdServer.Program.Build(new[] { "--urls", "http://127.0.0.1:" + port, "--Logging:LogLevel:Default", "Warning" });
            return server.StartAsync();
        }

        /// <summary>
        /// Waits, once the server is gone, until the app is disconnected: it then handles no more
        /// messages, and leaves the data folder to the next test.
        /// </summary>
        public async Task DisposeAsync()
        {
            // The token cancels after 100 ms, so a stop that hangs on open sockets ends quickly.
            await server.StopAsync(new CancellationTokenSource(100).Token);
            // Tests that stop the server before the app connects still reach "Disconnected" here,
            // and tests that never start the app skip the wait.
            if (app != null)
                RunningApp.Eventually(() => RunningApp.ConnectivityLine(app.KitchenView) == "Disconnected");
        }

        /// <summary>
        /// Keeps the started app in the field that DisposeAsync checks.
        /// </summary>
        private RunningApp StartApp(string dataJson, string updatesJson) => app = RunningApp.Start(dataJson, updatesJson, Address);

        /// <summary>
        /// Reads the file again on each call, so polling through Eventually sees the app's later
        /// writes.
        /// </summary>
        private static JObject Updates() => JObject.Parse(RunningApp.ReadData("updates.json"));

        [Fact]
        public async Task OnConnectTheAppSendsItsListAndAppliesThePushOfWhatItHadNotSeen()
        {
            // Bread, sent on connect, is what version 1 holds.
            var other = await HouseholdClient.Connect(Address, new ShoppingItemMessage { Id = Bread, Name = "Bread", IsFavourite = true });
            var nonce = (await other.NextPush()).Nonce;
            // Eggs becomes version 2, after the app's claimed LastVersion.
            await other.Send(Message.Create(new UpdatesMessage { UpdatedItems = new List<ShoppingItemMessage> { new ShoppingItemMessage { Id = Eggs, Name = "Eggs", IsFavourite = true } } }));
            Assert.Equal(2, (await other.NextPush()).NewVersion);

            // The app claims the server's own nonce and version 1, so it receives Eggs but not
            // Bread, and its Milk is uploaded as version 3.
            StartApp(MilkData, "{'Nonce':'" + nonce + "','LastVersion':1}");

            Assert.Equal("Milk", (await other.NextPush()).UpdatedItems.Single().Name);
            RunningApp.Eventually(() => (int)Updates()["LastVersion"] == 3);
            Assert.Equal(nonce, (Guid)Updates()["Nonce"]);
            // Rows read "aisle: name", with "(None)" for an item without an aisle.
            Assert.Equal(new[] { "(None): Eggs", "(None): Milk" }, RunningApp.Rows(RunningApp.List(app.KitchenView)));
            Assert.Equal("Connected", RunningApp.ConnectivityLine(app.KitchenView));
        }

        [Fact]
        public async Task ChangesTravelBetweenTheAppAndTheHouseholdWhileConnected()
        {
            StartApp(MilkData, null);
            var other = await HouseholdClient.Connect(Address);
            var nonce = (await other.NextPush()).Nonce;
            // The app uploads its saved Milk on connect.
            Assert.Equal("Milk", (await other.NextPush()).UpdatedItems.Single().Name);

            RunningApp.Tap(RunningApp.List(app.KitchenView), "Milk");
            var chosen = (await other.NextPush()).UpdatedItems.Single();
            // ChosenOn counts whole days since 1 January 2000.
            Assert.Equal((Milk, (DateTime.Today - new DateTime(2000, 1, 1)).Days, "Milk"), (chosen.Id, chosen.ChosenOn, chosen.Name));

            await other.Send(Message.Create(new UpdatesMessage
            {
                UpdatedItems = new List<ShoppingItemMessage> { new ShoppingItemMessage { Id = Bread, Name = "Bread", IsFavourite = true } },
                DeletedItems = new List<Guid> { Milk },
            }));
            // The pushed update must both add Bread and remove Milk from the kitchen list.
            RunningApp.Eventually(() => RunningApp.Rows(RunningApp.List(app.KitchenView)).SequenceEqual(new[] { "(None): Bread" }));
            RunningApp.Eventually(() => (int)Updates()["LastVersion"] == 3);
            Assert.Equal(nonce, (Guid)Updates()["Nonce"]);
            // The deletion must also reach the saved data file, not just the view.
            Assert.DoesNotContain("Milk", RunningApp.ReadData("data.json"));
        }

        [Fact]
        public async Task TheFirstPushAfterConnectingClearsPurchasesFromEarlierDays()
        {
            // Purchase days use the same day count as ChosenOn, so this is today's count minus
            // one.
            var yesterday = (DateTime.Today.AddDays(-1) - new DateTime(2000, 1, 1)).Days;
            var other = await HouseholdClient.Connect(Address, new ShoppingItemMessage { Id = Bread, Name = "Bread", PurchasedOn = yesterday, PurchasedQuantity = "2" });
            await other.NextPush();

            StartApp(null, null);

            var cleared = (await other.NextPush()).UpdatedItems.Single();
            // Clearing resets PurchasedOn to 0 and PurchasedQuantity to an empty string.
            Assert.Equal((Bread, 0, ""), (cleared.Id, cleared.PurchasedOn, cleared.PurchasedQuantity));
            Assert.Empty(RunningApp.Rows(RunningApp.List(app.ShoppingView)));
        }

        [Fact]
        public async Task ResumeClearsPurchasesFromEarlierDays()
        {
            StartApp(null, null);
            var other = await HouseholdClient.Connect(Address);
            await other.NextPush();
            // Waits for updates.json, so the app has finished handling the connect before the
            // update arrives.
            RunningApp.Eventually(() => File.Exists(Path.Combine(RunningApp.DataFolder, "updates.json")));

            var purchased = new ShoppingItemMessage { Id = Bread, Name = "Bread", Aisle = "3", PurchasedOn = RunningApp.Day(-1) };
            await other.Send(Message.Create(new UpdatesMessage { UpdatedItems = new List<ShoppingItemMessage> { purchased } }));
            await other.NextPush();
            // The row shows aisle 3, which confirms the purchase was applied before the resume.
            RunningApp.Eventually(() => RunningApp.Rows(RunningApp.List(app.ShoppingView)).SequenceEqual(new[] { "3: Bread" }));

            // The resume runs on the main thread, and the next line checks the list without
            // waiting, so the clearing is done by the time SendResume returns.
            RunningApp.OnMain(app.App.SendResume);

            Assert.Empty(RunningApp.Rows(RunningApp.List(app.ShoppingView)));
            Assert.Equal(0, (await other.NextPush()).UpdatedItems.Single().PurchasedOn);
        }

        [Fact]
        public async Task TheConnectivityLineFollowsTheConnection()
        {
            StartApp(null, null);
            RunningApp.Eventually(() => RunningApp.ConnectivityLine(app.ShoppingView) == "Connected");

            await server.StopAsync(new CancellationTokenSource(100).Token);

            RunningApp.Eventually(() => RunningApp.ConnectivityLine(app.ShoppingView) == "Disconnected");
            Assert.Equal("Disconnected", RunningApp.ConnectivityLine(app.KitchenView));
        }

        [Fact]
        public async Task AWakeWhileARetryWaitsMakesNoSecondConnection()
        {
            // The server is gone before the app starts, so its first connect fails and it goes on
            // to retry.
            await server.StopAsync(new CancellationTokenSource(100).Token);
            StartApp(null, null);
            // Gives the app time to be inside a retry wait when the resume arrives.
            Thread.Sleep(2500);
            RunningApp.OnMain(app.App.SendResume);

            // Takes connections and never answers, so each open that reaches it stays open.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                RunningApp.Eventually(listener.Pending);
                // Leaves time for a second connection attempt to arrive if the resume started one.
                Thread.Sleep(1500);
                var connections = new List<TcpClient>();
                while (listener.Pending())
                    connections.Add(listener.AcceptTcpClient());
                // Both the waiting retry and the resume could connect; only one connection may
                // reach the port.
                Assert.Single(connections);
            }
            finally
            {
                // Stopping in finally frees the port even when the assertion fails.
                listener.Stop();
            }
        }
    }
}

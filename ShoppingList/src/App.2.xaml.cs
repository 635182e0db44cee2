/*
 * Builds the application's object graph when constructed. It sets up a view manager that finds
 * views in this assembly and shares it with the view helpers, loads saved shopping items and sync
 * state, and binds the shell view to its view model as the main page. The lifecycle callbacks tie
 * the comms client's connection to whether the app is awake. Start and resume clear purchased
 * items when appropriate and wake the client. Sleep tells the client to disconnect only after ten
 * undisturbed minutes, and it uses sleepCount to notice that a later sleep has replaced it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using ShoppingList.Domain;
using ShoppingList.Presentation;
using ShoppingList.Presentation.Framework;
using ShoppingList.Presentation.Pages;
using ShoppingList.Services.Comms;
using ShoppingList.Services.Serialization;
using Xamarin.Forms;

namespace ShoppingList
{
    public partial class App : Application
    {
        /// <summary>
        /// Created once in the constructor and used again by every lifecycle callback.
        /// </summary>
        private readonly ShoppingItemManager shoppingItemManager;
        private readonly CommsClient commsClient;
        private readonly ShoppingItemSynchronizer synchronizer;
        /// <summary>
        /// Set by start and resume and cleared by sleep; a pending sleep reads it after its delay.
        /// </summary>
        private bool isAwake;
        /// <summary>
        /// Raised on each sleep, so a waiting sleep can see whether another sleep began after it.
        /// </summary>
        private int sleepCount;

        public App(string serverAddress = "https://shoppinglist.example/ws")
        {
            InitializeComponent();

            var viewManagerConfig = new ViewManagerConfig
            {
                ViewAssemblies = new List<Assembly> { typeof(App).GetTypeInfo().Assembly },
                ViewFactory = t => Activator.CreateInstance(t.AsType()),
            };
            var viewManager = new ViewManager(viewManagerConfig);
            // These are static holders, so they must point at the manager before the shell view is
            // built and bound below.
            ViewProperties.ViewManager = viewManager;
            ViewModelCollectionToViewCollectionConverter.ViewManager = viewManager;

            var repository = new PersistedDataRepository();
            shoppingItemManager = new ShoppingItemManager(repository);
            // Items load before the synchronizer is built around the same manager and repository,
            // and before its own state loads.
            shoppingItemManager.Load();
            commsClient = new CommsClient(serverAddress);
            synchronizer = new ShoppingItemSynchronizer("test", shoppingItemManager, commsClient, repository);
            synchronizer.Load();

            var shellView = new ShellView();
            var navigationController = new NavigationController(shellView, viewManager, shoppingItemManager);
            var shellViewModel = new ShellViewModel(viewManager, navigationController, shoppingItemManager, commsClient);

            viewManager.BindViewToModel(shellView, shellViewModel);
            MainPage = shellView;
        }

        protected override async void OnStart()
        {
            isAwake = true;
            ViewProperties.InDesignMode = false;
            shoppingItemManager.ClearPurchasedItemsIfAppropriate();
            // On start the client is woken two seconds after the purchased-item cleanup, not at
            // once.
            await Task.Delay(2000);
            commsClient.SetIsAppAwake(true);
        }

        protected override async void OnSleep()
        {
            isAwake = false;
            // Keeps this sleep's number, so after the wait it can tell whether it is still the
            // latest one.
            var sleep = ++sleepCount;
            await Task.Delay(TimeSpan.FromMinutes(10));
            // Only closes if no resume, and no later sleep, happened during the ten-minute wait.
            if (!isAwake && sleep == sleepCount)
            {
                commsClient.SetIsAppAwake(false);
            }
        }

        protected override void OnResume()
        {
            isAwake = true;
            shoppingItemManager.ClearPurchasedItemsIfAppropriate();
            // Resume wakes the client at once, and the pending sleep's check then finds isAwake
            // true.
            commsClient.SetIsAppAwake(true);
        }
    }
}

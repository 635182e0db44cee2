/*
 * Main starts the app through Start, blocks until Ctrl+C, then sends the sleep event on the
 * platform's main thread. Start reads the options, makes sure the data folder exists, and then
 * does all Xamarin.Forms work inside one MainThread.Send: it sets up the platform, registers the
 * data-folder provider, builds the App, makes it current, shows it and sends start. Send waits for
 * the callback, so Start returns an app that has already started.
 */
using System;
using System.IO;
using System.Threading;
using ShoppingList.Services;
using Xamarin.Forms;

namespace ShoppingList.Host
{
    /// <summary>
    /// Starts the app as a phone would, on the main thread of the console stand-in for the
    /// platform: dotnet run -- [--data FOLDER] [--server ADDRESS]. It runs until Ctrl+C, then
    /// sleeps.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = Start(args);

            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling keeps the process alive after Ctrl+C, so the sleep event below can
                // still run.
                e.Cancel = true;
                stopped.Set();
            };
            stopped.Wait();

            // Send blocks until the sleep handler has finished on the main thread, so Main does
            // not return first.
            PhonePlatform.Platform.MainThread.Send(_ => app.SendSleep(), null);
        }

        public static App Start(string[] args)
        {
            var dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ShoppingList");
            string serverAddress = null;
            // Options are read in pairs, and the loop stops once no value follows. For example,
            // args ["--data"] gives i + 1 = 1, which is not below 1, so the default folder stays
            // in use.
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                    dataFolder = args[i + 1];
                else if (args[i] == "--server")
                    serverAddress = args[i + 1];
                else
                    throw new ArgumentException(string.Format("Unknown option {0}; use --data FOLDER and --server ADDRESS", args[i]));
            }
            Directory.CreateDirectory(dataFolder);

            App app = null;
            PhonePlatform.Platform.MainThread.Send(_ =>
            {
                PhonePlatform.Platform.Init();
                // This is registered before App is built, so the provider can already be resolved
                // while App is constructed.
                DependencyService.RegisterSingleton<IFilesystemProvider>(new DataFolderFilesystemProvider(dataFolder));

                app = serverAddress == null ? new App() : new App(serverAddress);
                Application.Current = app;
                PhonePlatform.Platform.Show(app);
                app.SendStart();
            }, null);
            return app;
        }
    }
}

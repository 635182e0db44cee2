using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using ShoppingList.Resources;
using System.Resources;
using System.Globalization;
using System.Threading;
using WindowsPhoneRecipes;
using Microsoft.Phone.Info;
using System.Windows.Threading;

namespace ShoppingList
{
  public class App : Application
  {
    private bool _contentLoaded;

    public PhoneApplicationFrame RootFrame { get; private set; }

    private bool phoneApplicationInitialized = false;

    /// <summary>
    /// The exception handler is attached first so that failures in InitializeComponent or in frame
    /// setup still reach Application_UnhandledException.
    /// </summary>
    public App()
    {
      UnhandledException += Application_UnhandledException;

      InitializeComponent();

      InitializePhoneApplication();

      NonLinearNavigationService.Instance.Initialize(RootFrame);

      // Show  visual profiling information during debug
      if (System.Diagnostics.Debugger.IsAttached)
      {
        Application.Current.Host.Settings.EnableFrameRateCounter = true;

        // Prevent the screen from turning off while under the debugger by disabling
        // the application's idle detection.
        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
      }
    }

    // Code to execute when the application is launching (eg, from Start)
    // This code will not execute when the application is reactivated
    private void Application_Launching(object sender, LaunchingEventArgs e)
    {
    }

    // Code to execute when the application is activated (brought to foreground)
    // This code will not execute when the application is first launched
    private void Application_Activated(object sender, ActivatedEventArgs e)
    {

    }

    // Code to execute when the application is deactivated (sent to background)
    // This code will not execute when the application is closing
    private void Application_Deactivated(object sender, DeactivatedEventArgs e)
    {
    }

    // Code to execute when the application is closing (eg, user hit Back)
    // This code will not execute when the application is deactivated
    private void Application_Closing(object sender, ClosingEventArgs e)
    {
      // This runs only on a real exit, not on deactivation, so ViewModelLocator.Cleanup is skipped
      // when the app is merely sent to the background.
      ShoppingList.ViewModel.ViewModelLocator.Cleanup();
    }

    // Code to execute if a navigation fails
    private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
    {
      if (System.Diagnostics.Debugger.IsAttached)
      {
        // A navigation has failed; break into the debugger
        System.Diagnostics.Debugger.Break();
      }
    }

    // Code to execute on Unhandled Exceptions
    private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
    {
      // e.Handled is left false, so outside the debugger the exception still ends the app.
      if (System.Diagnostics.Debugger.IsAttached)
      {
        // An unhandled exception has occurred; break into the debugger
        System.Diagnostics.Debugger.Break();
      }
    }
    
    #region Phone application initialization

    // Avoid double-initialization
    private void InitializePhoneApplication()
    {
      // A repeated call returns here, so the frame and its Navigated and NavigationFailed handlers
      // are never attached twice.
      if (phoneApplicationInitialized)
        return;

      // Create the frame but don't set it as RootVisual yet; this allows the splash
      // screen to remain active until the application is ready to render.
      RootFrame = new TransitionFrame();
      // RootVisual is assigned only after the first navigation completes, which keeps the splash
      // screen up until a page can render.
      RootFrame.Navigated += CompleteInitializePhoneApplication;

      // Handle navigation failures
      RootFrame.NavigationFailed += RootFrame_NavigationFailed;

      // Ensure we don't initialize again
      phoneApplicationInitialized = true;

      // Set the culture of the main thread
      var currentCulture = new CultureInfo("es-ES");
      // Only CurrentCulture is set, and only on the thread running the constructor. Numbers and
      // dates formatted there follow es-ES, e.g. 2.5 prints as "2,5". CurrentUICulture is
      // untouched, so resource lookup still follows the device language.
      Thread.CurrentThread.CurrentCulture = currentCulture;
    }

    // Do not add any additional code to this method
    private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
    {
      // Set the root visual to allow the application to render
      if (RootVisual != RootFrame)
        RootVisual = RootFrame;

      // Remove this handler since it is no longer needed
      RootFrame.Navigated -= CompleteInitializePhoneApplication;
    }

    #endregion


    /// <summary>
    /// InitializeComponent
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent()
    {
      if (_contentLoaded)
      {
        return;
      }
      _contentLoaded = true;
      System.Windows.Application.LoadComponent(this, new System.Uri("/ShoppingList;component/App.xaml", System.UriKind.Relative));
    }
  }
}

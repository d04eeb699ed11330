namespace PhotoSlideshow
{
  using System;
  using System.Diagnostics;
  using System.Resources;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Navigation;
  using System.Windows.Threading;
  using PhotoSlideshow.Helpers;
  using Microsoft.Phone.Marketplace;
  using System.Globalization;
  using System.Threading;
  using Microsoft.Phone.Controls;
  using Microsoft.Phone.Shell;
  using Microsoft.Phone.Tasks;

  /// <summary>
  /// Provides application main logics
  /// </summary>
  public partial class App : Application
  {
    /// <summary>
    /// Gets a value indicating whether the app is trial or dev version
    /// of application
    /// </summary>
    /// <value>
    ///   <c>true</c> if is trial]; otherwise, <c>false</c>.
    /// </value>
    public static bool IsTrial
    {
      get
      {
        return isTrial;
      }

      set
      {
        isTrial = value;
      }
    }

    /// <summary>
    /// Gets the navigation service.
    /// </summary>
    /// <value>The navigation service.</value>
    public static PhotoSlideshow.Helpers.NavigationService NavigationService
    {
      get
      {
        if (navigationService == null)
        {
          navigationService = new PhotoSlideshow.Helpers.NavigationService();
        }
        return navigationService;
      }
    }

    /// <summary>
    /// Gets application settings
    /// </summary>
    public static AppSettings AppSet
    {
      get
      {
        if (appSet == null)
        {
          appSet = new AppSettings();
        }
          return appSet;
      }
    }

    /// <summary>
    /// Loads the language.
    /// </summary>
    private static void LoadLanguage()
    {
      AppSettings appSet = new AppSettings();
      string langCultureName = Thread.CurrentThread.CurrentCulture.Name;
      if (appSet.CultureLangSetting.LangCulture.ToLower() != "default")
      {
        langCultureName = appSet.CultureLangSetting.LangCulture;
      }

      if (langCultureName != "")
      {
        var cul = new CultureInfo(langCultureName);
        Thread.CurrentThread.CurrentCulture = cul;
        Thread.CurrentThread.CurrentUICulture = cul;
      }
    }

    /// <summary>
    /// Loads the state of the trial.
    /// </summary>
    private static void LoadIsTrial()
    {
      try
      {
        if (Debugger.IsAttached)
        {
          if (MessageBox.Show("Test in trial mode?", "Debug Trial", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
          {
            IsTrial = true;
          }
          else
          {
            IsTrial = false;
          }
        }
        else
        {
          IsTrial = licenseInfo.IsTrial();
        }
      }
      catch (Exception)
      {
        IsTrial = false;
      }
    }

    /// <summary>
    /// Shows the trial message.
    /// </summary>
    public static void LimitedTrial()
    {
      try
      {
        var res = MessageBox.Show(
          PhotoSlideshow.Assets.Rescources.ApplicationStrings.TrialText,
          PhotoSlideshow.Assets.Rescources.ApplicationStrings.TrialVersion,
          MessageBoxButton.OKCancel);
        if (res == MessageBoxResult.OK)
        { 
          MarketplaceDetailTask marketPlaceDetailTask = new MarketplaceDetailTask();
          marketPlaceDetailTask.ContentIdentifier = "00000000-0000-0000-0000-000000000000";
          marketPlaceDetailTask.ContentType = MarketplaceContentType.Applications;
          marketPlaceDetailTask.Show();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Code to execute when the application is launching (eg, from Start)
    /// This code will not execute when the application is reactivated
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void Application_Launching(object sender, LaunchingEventArgs e)
    {
      LoadSettings();
      LoadIsTrial();
    }

    /// <summary>
    /// Code to execute when the application is activated (brought to foreground)
    /// This code will not execute when the application is first launched
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void Application_Activated(object sender, ActivatedEventArgs e)
    {
      LoadSettings();
      LoadIsTrial();
    }

    /// <summary>
    /// Code to execute when the application is deactivated (sent to background)
    /// This code will not execute when the application is closing
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void Application_Deactivated(object sender, DeactivatedEventArgs e)
    {
    }

    /// <summary>
    /// Code to execute when the application is closing (eg, user hit Back)
    /// This code will not execute when the application is deactivated
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void Application_Closing(object sender, ClosingEventArgs e)
    { 
    }

    /// <summary>
    /// Code to execute if a navigation fails
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
    {
      if (Debugger.IsAttached)
      {
        // A navigation has failed; break into the debugger
        Debugger.Break();
      }

      if (e.Exception != null)
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Code to execute on Unhandled Exceptions
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
    {
      if (Debugger.IsAttached)
      {
        // An unhandled exception has occurred; break into the debugger
        Debugger.Break();
      }
      if (e.ExceptionObject != null)
      {
        e.Handled = true;
        MessageBox.Show(e.ExceptionObject.Message, "", MessageBoxButton.OK);
      }
    }

    /// <summary>
    /// Initializes the application phone.
    /// </summary>
    private void InitializePhoneApplication()
    {
      if (phoneApplicationInitialized)
      {
        return;
      }

      // Create the frame but don't set it as RootVisual yet; this allows the splash
      // screen to remain active until the application is ready to render.
      RootFrame = new TransitionFrame();
      RootFrame.Navigated += this.CompleteInitializePhoneApplication;

      // Handle navigation failures
      RootFrame.NavigationFailed += new NavigationFailedEventHandler(RootFrame_NavigationFailed);
      phoneApplicationInitialized = true;
    }

    /// <summary>
    /// Completes the initialize phone application.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Event args</param>
    private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
    {
      // Set the root visual to allow the application to render
      if (RootVisual != RootFrame)
      {
        RootVisual = RootFrame;
      } 

      // Remove this handler since it is no longer needed
      RootFrame.Navigated -= CompleteInitializePhoneApplication; 
    }



    /// <summary>
    /// Application settings
    /// </summary>
    private static void LoadSettings()
    {
      //Disable User Idle Detection
      if (AppSet.ToggleScreenSetting)
      {
        try
        {
          PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        }
        catch (InvalidOperationException)
        {
        }
      }
      else
      {
        try
        {
          PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        }
        catch (InvalidOperationException)
        {
        }
      }

      if (AppSet.ToggleSleepSetting)
      {
        try
        {
          PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
        }
        catch (InvalidOperationException)
        {
        }
      }
      else
      {
        try
        {
          PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;
        }
        catch (InvalidOperationException) { }
      }
    }


    private static PhotoSlideshow.Helpers.NavigationService navigationService;

    private static bool isTrial = false;

    private static AppSettings appSet;

    private static LicenseInformation licenseInfo = new LicenseInformation();

    /// <summary>
    /// Initializes a new instance of the App class
    /// </summary>
    public App()
    {
      // Global handler for uncaught exceptions. 
      UnhandledException += Application_UnhandledException;

      // Show graphics profiling information while debugging.
      if (System.Diagnostics.Debugger.IsAttached)
      {
        // Display the current frame rate counters.
        Application.Current.Host.Settings.EnableFrameRateCounter = true;
      }

      LoadLanguage();
      // Standard Silverlight/Phone initialization
      InitializeComponent();
     
      // Phone-specific initialization
      InitializePhoneApplication();
       
    }

    /// <summary>
    /// Gets the Phone application's root frame.
    /// </summary>
    public PhoneApplicationFrame RootFrame { get; private set; }

    /// <summary>
    /// Whether the phone application has been initialized.
    /// </summary>
    private bool phoneApplicationInitialized = false;


  }  
}

namespace PhotoSlideshow.Helpers
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Navigation;
  using Microsoft.Phone.Controls;
  using Microsoft.Phone.Shell;

  /// <summary>
  /// Provides navigation service
  /// </summary>
  public class NavigationService : INavigationService
  {
    /// <summary>
    /// Event to do navigation
    /// </summary>
    public event NavigatingCancelEventHandler Navigating;

    /// <summary>
    /// Navigation frame
    /// </summary>
    private PhoneApplicationFrame _mainFrame;

    /// <summary>
    /// Navigate to destination page
    /// </summary>
    /// <param name="pageUri">Page destination</param>
    public void NavigateTo(string pageUri)
    {
      try
      {
        if (EnsureMainFrame())
        {
          this._mainFrame.Navigate(BuildUri(pageUri));
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Navigate back to source the page
    /// </summary>
    public void GoBack()
    {
      try
      {
        if (EnsureMainFrame() && this._mainFrame.CanGoBack)
        {
          this._mainFrame.GoBack();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Ensures the main frame of the page application
    /// </summary>
    /// <returns>
    /// True if all is okay, otherwise false
    /// </returns>
    private bool EnsureMainFrame()
    {
      try
      {
        if (_mainFrame != null)
        {
          return true;
        }

        _mainFrame = Application.Current.RootVisual as PhoneApplicationFrame;

        if (_mainFrame != null)
        {
          _mainFrame.Navigating += (s, e) =>
          {
            if (Navigating != null)
              Navigating(s, e);
          };
          return true;
        }
      }
      catch (Exception)
      {
        return false;
      }

      return false;
    }

    /// <summary>
    /// Builds Navigation URI
    /// </summary>
    /// <param name="baseUriString">Destination URI</param>
    /// <returns>
    /// Relative URI
    /// </returns>
    private static Uri BuildUri(string baseUriString)
    {
      return new Uri(baseUriString, UriKind.Relative);
    }
  }
}

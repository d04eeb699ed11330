/*
 * Contract for moving between pages by URI string, going back, and letting listeners cancel a
 * pending navigation.
 */
#region Using Directives

using System.Windows.Navigation;

#endregion

namespace PhotoSlideshow.Helpers {
    public interface INavigationService {
        event NavigatingCancelEventHandler Navigating;

        void NavigateTo(string pageUri);

        void GoBack();
    }
}

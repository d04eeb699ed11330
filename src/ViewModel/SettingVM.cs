/*
 * Backs the settings menu with three parameterless commands, each of which navigates to one
 * settings page through the app-wide navigation service. Each DelegateCommand is built without a
 * can-execute predicate, so Prism always reports it as executable and bound buttons are never
 * disabled.
 */
namespace PhotoSlideshow.ViewModel {
    #region Using Directives

    using System.Windows.Input;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    #endregion

    public class SettingVM : NotificationObject {
        #region Properties

        public ICommand GoToDisplayCommand { get; private set; }

        public ICommand GoToTransitionCommand { get; private set; }

        public ICommand GoToSystemCommand { get; private set; }

        #endregion

        #region Constructor

        public SettingVM() {
            GoToDisplayCommand = new DelegateCommand(() => {
                                                         // The page URIs are plain relative strings that
                                                         // nothing checks until navigation runs, so renaming
                                                         // or moving a page in the project means editing the
                                                         // matching string here.
                                                         App.NavigationService.NavigateTo(
                                                             "/PicturesSettings.xaml");
                                                     });
            GoToTransitionCommand = new DelegateCommand(() => {
                                                            App.NavigationService.NavigateTo(
                                                                "/TransitionSettings.xaml");
                                                        });
            GoToSystemCommand = new DelegateCommand(() => {
                                                        App.NavigationService.NavigateTo("/SystemSettings.xaml");
                                                    });
        }

        #endregion
    }
}

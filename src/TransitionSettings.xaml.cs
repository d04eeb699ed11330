/*
 * Lets the user pick how long each slide shows from a fixed list of second values. Each new choice
 * is written straight into the app settings as a string.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Phone.Controls;

    #endregion

    public partial class TransitionSettings {
        #region Constructor

        public TransitionSettings() {
            InitializeComponent();

            Loaded += TransitionSettings_Loaded;
        }

        #endregion

        private void TransitionSettings_Loaded(object sender, RoutedEventArgs e) {
            ListPickerPlay.ItemsSource = new List<string> { "2", "3", "4", "5", "10", "15" };
            ListPickerPlay.SelectedItem = App.AppSet.PlaySetting;
            // The handler is attached only after SelectedItem is set, so restoring the saved value
            // does not immediately write it back to settings.
            ListPickerPlay.SelectionChanged += ListPickerPlay_SelectionChanged;
        }

        private void ListPickerPlay_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            App.AppSet.PlaySetting = ListPickerPlay.SelectedItem.ToString();
        }
    }
}

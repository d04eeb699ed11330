/*
 * Lets the user choose the display language. On load it fills the picker from CultureList and
 * selects the entry whose code matches the saved setting. After that, each new choice is saved and
 * confirmed with a localized message box. Any exception in either step is swallowed.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using Microsoft.Phone.Controls;
    using Models;

    #endregion

    public partial class SystemSettings {
        #region Constructor

        public SystemSettings() {
            InitializeComponent();
            Loaded += SystemSettings_Loaded;
        }

        #endregion

        private void SystemSettings_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            try {
                Cultures.ItemsSource = new CultureList();

                // Entries are matched by their LangCulture string, not by reference, because the
                // list is rebuilt each time the page loads. If nothing matches, nothing is
                // selected.
                foreach (object item in Cultures.ItemsSource) {
                    if ((item as Culture).LangCulture == App.AppSet.CultureLangSetting.LangCulture) {
                        Cultures.SelectedItem = item;
                    }
                }


                // Subscribing only after the initial selection stops that selection made in code
                // from saving the setting and showing the message.
                Cultures.SelectionChanged += Cultures_SelectionChanged;
            }
            catch (Exception) {}
        }

        private void Cultures_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            try {
                App.AppSet.CultureLangSetting = Cultures.SelectedItem as Culture;

                System.Windows.MessageBox.Show(Assets.Rescources.ApplicationStrings.LocaleChanged, "", System.Windows.MessageBoxButton.OK);
            }
            catch (Exception) {
            }
        }
    }
}

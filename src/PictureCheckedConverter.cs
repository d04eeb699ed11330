/*
 * Tells a bound check box whether a picture is among the user's selected pictures by looking up
 * the value's string form in the saved selection. It works one way only: ConvertBack returns
 * UnsetValue, so nothing is written back.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    #endregion

    public class PictureCheckedConverter : IValueConverter {
        #region Fields

        private ObservableCollection<string> selectedPicturesSetting;

        #endregion

        #region Constructor

        public PictureCheckedConverter() {
            selectedPicturesSetting = App.AppSet.SelectedPicturesSetting;
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // A null value throws on ToString. Matching is exact and case-sensitive.
            if (selectedPicturesSetting.Contains(value.ToString())) {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}

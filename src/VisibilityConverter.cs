/*
 * Maps a bool to Visible or Collapsed for bindings, with two separate ways to invert it: the
 * Negative property set in markup, and a ConverterParameter of "Reverse". Setting both cancels
 * out, so true shows the element again.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    #endregion

    /// <summary>
    /// Converts a bool to a visibility enumeration.
    /// </summary>
    public class VisibilityConverter : IValueConverter {
        #region Properties

        public bool Negative { get; set; }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (parameter == null) {
                // The bound value must be a non-null bool, because anything else throws on this
                // cast. Any parameter other than "Reverse" behaves like no parameter.
                var b = (bool)value;
                return Negative && !b || !Negative && b == true
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
            if (parameter.ToString() != "Reverse") {
                var b = (bool)value;
                return Negative && !b || !Negative && b == true
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
            else {
                var newValue = (bool)value;
                return Negative && !newValue || !Negative && newValue == true
                           ? Visibility.Collapsed
                           : Visibility.Visible;
            }
        }

        /// <summary>
        /// ConvertBack looks only at Negative and ignores the parameter. Visible gives true, or
        /// false when Negative is set.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            var visibility = (Visibility)value;

            if (Negative) {
                return visibility != Visibility.Visible;
            }

            return visibility == Visibility.Visible;
        }
    }
}

/*
 * Turns a nullable bool into the localized on or off label for a toggle's display.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Assets.Rescources;

    #endregion

    public class SwitchConverter : IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Only a target type of exactly object is converted; any other target type gives null.
            // Both null and false give the off label, and ConvertBack always throws.
            if (targetType != typeof(object)) {
                return null;
            }
            var state = (bool?)value;
            if (state == true) {
                return ApplicationStrings.SwitchOn;
            }

            return ApplicationStrings.SwitchOff;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}

/*
 * Names a weekday from an offset passed as ConverterParameter, counted from the current UI
 * culture's first day of the week. The bound value only has to be non-null. ConvertBack parses
 * text into a DateTime, or returns UnsetValue when parsing fails.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    #endregion

    public class DayConverter : IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value == null) {
                return null;
            }

            string dayLabel = null;
            DateTimeFormatInfo dateFormat = CultureInfo.CurrentUICulture.DateTimeFormat;
            int firstDayIndex = (int)dateFormat.FirstDayOfWeek;
            // For example, with Monday as the first day (1) and parameter "6", the sum 7 wraps to
            // 0 and gives Sunday's name. Only one wrap is done, so the parameter must be an
            // integer string from 0 to 6.
            int realDayIndex = int.Parse(parameter as string) + firstDayIndex;

            // Wrap around past Saturday
            if (realDayIndex >= 7) {
                realDayIndex -= 7;
            }

            dayLabel = dateFormat.GetDayName((DayOfWeek)realDayIndex);
            return dayLabel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            var dateString = (string)value;
            DateTime result;
            if (DateTime.TryParse(dateString, culture, DateTimeStyles.None, out result)) {
                return result;
            }

            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}

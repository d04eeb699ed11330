/*
 * Turns bound values into display strings. Ints and decimals use the binding's ConverterParameter
 * as a numeric format in the current UI culture, TimeSpans become two-digit fields separated by
 * colons, and anything else goes through the format string given at construction. ConvertBack
 * always produces a decimal, parsed from text.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;
    using System.Globalization;
    using Assets.Rescources;

    #endregion

    /// <summary>
    /// Converts one type to another.   Intended to convert primitives like int to string.
    /// </summary>
    public class StringFormatValueConverter : System.Windows.Data.IValueConverter {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and the fallback then formats
        /// with "{0}", which is plain ToString in the current UI culture.
        /// </summary>
        private readonly string formatString;

        /// <summary>
        /// Default constructor.  Does not do any formatting.
        /// </summary>
        public StringFormatValueConverter() {
        }

        /// <summary>
        /// Constructor that takes a string to format the value.
        /// </summary>
        /// <param name="formatString">The format string to format the data.</param>
        public StringFormatValueConverter(string formatString) {
            this.formatString = formatString;
        }

        /// <summary>
        /// Converts data from one type to another.  Data is returned as a text string, 
        /// formatted if specified.  Intended to convert primitives like ints to strings.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">Format string for int and decimal values.</param>
        /// <param name="culture">Ignored</param>
        /// <returns>Returns the value as a formatted string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value == null) {
                // A null value shows as the int 0 rather than a string.
                return 0;
            }
            if (value is int) {
                var result = (int)value;
                // A null parameter gives general formatting, so 1234 becomes "1234"; with "N0"
                // under en-US it becomes "1,234". Decimals below follow the same rule.
                return result.ToString((string)parameter, CultureInfo.CurrentUICulture);
            }
            if (value is TimeSpan) {
                var timeSpan = (TimeSpan)value;
                int hours = timeSpan.Hours;
                // Hours drops the day part and milliseconds are cut to hundredths. For example, 1
                // day, 2 h, 3 min and 4.56 s gives "02:03:04:56", because 560 ms / 10 = 56.
                return hours.ToString("00") + timeSpan.Minutes.ToString(":00") + timeSpan.Seconds.ToString(":00") +
                       (timeSpan.Milliseconds / 10).ToString(":00");
            }
            if (value is decimal) {
                var result = (decimal)value;
                return result.ToString((string)parameter, CultureInfo.CurrentUICulture);
            }

            return string.Format(CultureInfo.CurrentUICulture, formatString ?? "{0}", value);
        }

        /// <summary>
        /// Converts a string to a decimal.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            var decString = (string)value;
            decimal ouput;
            // When parsing fails, including on a null string, TryParse leaves the output at 0 and
            // that is what is returned. NumberStyles.Any lets currency symbols, thousands
            // separators and parentheses of the current UI culture through. A non-string value
            // throws on the cast above.
            decimal.TryParse(decString, NumberStyles.Any, CultureInfo.CurrentUICulture, out ouput);
            return ouput;
        }
    }
}

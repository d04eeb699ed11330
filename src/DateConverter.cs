/*
 * Formats DateTime values for display through bindings and parses text back into a DateTime for
 * two-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PhotoSlideshow
{
    /// <summary>
    /// Convert the data and sends it to UI 
    /// </summary>
    public class DateConverter : IValueConverter
    { 
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Null or DateTime.MinValue give null, so an unset date shows nothing; the binding's
            // ConverterParameter is the format string, so "d" gives the short date.
            if (value == null || (DateTime)value == DateTime.MinValue)
                return null;
            // Formats with CurrentUICulture rather than the culture argument, and ConvertBack
            // parses with it too.
            return ((DateTime)value).ToString((string)parameter, CultureInfo.CurrentUICulture);
        }
 
        //Applies to two-way bindings. 
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string strValue = (string)value;
            DateTime resultDateTime;
            // Unparsable text, null included, makes TryParse return false and yields
            // DependencyProperty.UnsetValue instead of an exception.
            if (DateTime.TryParse(strValue, CultureInfo.CurrentUICulture, DateTimeStyles.None, out resultDateTime))
            {
                return resultDateTime;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}

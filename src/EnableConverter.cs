/*
 * Value converter that maps a bool to Negative or to its inverse for bindings. A "Reverse"
 * parameter swaps the mapping, and conversion runs one way only.
 */
using System;
using System.Windows.Data;

namespace PhotoSlideshow
{
    public class EnableConverter : IValueConverter
    {
        public bool Negative { get; set; }

        #region IValueConverter Members

        /// <summary>
        /// With Negative false and no parameter, true gives false, while with "Reverse" true gives
        /// true. A value that is not a bool throws on the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
                return (bool)value ? Negative : !Negative;

            if (parameter.ToString() != "Reverse")

                return (bool)value ? Negative : !Negative;

            return (bool)value ? !Negative : Negative;


        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

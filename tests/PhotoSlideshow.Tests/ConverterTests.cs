/*
 * Calls each value converter directly through Convert and ConvertBack with an en-US culture
 * argument. The tests check formatting, parsing back, the values given for unusable input, and the
 * Negative and Reverse switches. The day converter reads CultureInfo.CurrentUICulture instead of
 * the culture argument: its test passes en-US but expects German day names. The tests that format
 * set CurrentUICulture first.
 */
using System;
using System.Globalization;
using System.Windows;
using PhotoSlideshow.Assets.Rescources;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The value converters, each as its comments say.</summary>
    public class ConverterTests
    {
        private static readonly CultureInfo english = new CultureInfo("en-US");

        [Fact]
        public void DateConverterFormatsByParameterAndParsesBack()
        {
            CultureInfo.CurrentUICulture = english;
            var converter = new DateConverter();

            // DateTime.MinValue converts to null, not to formatted text. The parameter "d" is the
            // format, which gives month/day/year in en-US.
            Assert.Null(converter.Convert(DateTime.MinValue, typeof(string), "d", english));
            Assert.Equal("12/18/2026", converter.Convert(new DateTime(2026, 12, 18), typeof(string), "d", english));
            Assert.Equal(new DateTime(2026, 12, 18), converter.ConvertBack("12/18/2026", typeof(DateTime), null, english));
            // Text that does not parse gives DependencyProperty.UnsetValue, which a binding treats
            // as no value produced.
            Assert.Equal(DependencyProperty.UnsetValue, converter.ConvertBack("no date", typeof(DateTime), null, english));
        }

        [Theory]
        [InlineData("en-US", "0", "Sunday")]
        [InlineData("en-US", "6", "Saturday")]
        [InlineData("de-DE", "6", "Sonntag")]
        public void DayConverterCountsFromTheFirstDayOfTheWeekAndWrapsPastSaturday(string culture, string offset, string day)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);

            // The parameter is a day offset from the culture's first day of the week, wrapping
            // past Saturday. en-US starts on Sunday, so 6 gives Saturday. de-DE starts on Monday
            // (1), so 1 + 6 = 7 wraps to Sunday.
            Assert.Equal(day, new DayConverter().Convert(true, typeof(string), offset, english));
        }

        [Theory]
        [InlineData(false, null, true, false)]
        [InlineData(false, "Reverse", true, true)]
        [InlineData(true, null, true, true)]
        [InlineData(true, "Reverse", false, true)]
        public void EnableConverterFollowsNegativeAndReverse(bool negative, string parameter, bool value, bool enabled)
        {
            // In these rows the result equals the value when exactly one of Negative and Reverse
            // is set, and is the inverse when neither or both are set. For example, with neither
            // set, true gives false.
            var converter = new EnableConverter { Negative = negative };

            Assert.Equal(enabled, converter.Convert(value, typeof(bool), parameter, english));
        }

        [Theory]
        [InlineData(false, null, true, Visibility.Visible)]
        [InlineData(false, "Reverse", true, Visibility.Collapsed)]
        [InlineData(true, null, true, Visibility.Collapsed)]
        [InlineData(true, "Reverse", true, Visibility.Visible)]
        public void VisibilityConverterFollowsNegativeAndReverse(bool negative, string parameter, bool value, Visibility visibility)
        {
            var converter = new VisibilityConverter { Negative = negative };

            // Visible means true was inverted an even number of times: neither or both of Negative
            // and Reverse give Visible, and one alone gives Collapsed.
            Assert.Equal(visibility, converter.Convert(value, typeof(Visibility), parameter, english));
            // ConvertBack of Visible gives !Negative whatever the parameter, so in these rows
            // Reverse affects only Convert.
            Assert.Equal(!negative, converter.ConvertBack(Visibility.Visible, typeof(bool), parameter, english));
        }

        [Fact]
        public void StringFormatValueConverterFormatsNumbersTimeSpansAndOthersAndParsesDecimals()
        {
            CultureInfo.CurrentUICulture = english;
            // The constructor's format applies when no parameter is given, as 1.5 giving "1.5"
            // under {0:F1} shows; a parameter such as N0 or F2 replaces it.
            var converter = new StringFormatValueConverter("{0:F1}");

            Assert.Equal("1,234", converter.Convert(1234, typeof(string), "N0", english));
            Assert.Equal("2.50", converter.Convert(2.5m, typeof(string), "F2", english));
            // A TimeSpan gets its own layout: 1 day 2:03:04.560 prints as 02:03:04:56. The day
            // count is dropped, and the last field is hundredths of a second.
            Assert.Equal("02:03:04:56", converter.Convert(new TimeSpan(1, 2, 3, 4, 560), typeof(string), null, english));
            Assert.Equal("1.5", converter.Convert(1.5, typeof(string), null, english));
            // Null converts to the integer 0, not to a string.
            Assert.Equal(0, converter.Convert(null, typeof(string), null, english));
            // ConvertBack accepts a currency symbol and group separators. Text that does not parse
            // gives 0m instead of an error.
            Assert.Equal(1234.5m, converter.ConvertBack("$1,234.50", typeof(decimal), null, english));
            Assert.Equal(0m, converter.ConvertBack("twelve", typeof(decimal), null, english));
        }

        [Fact]
        public void SwitchConverterGivesOnOrOffOnlyForAnObjectTarget()
        {
            var converter = new SwitchConverter();

            // Only an object target type gives the on and off strings. Null counts as off, and a
            // string target gives null.
            Assert.Equal(ApplicationStrings.SwitchOn, converter.Convert(true, typeof(object), null, english));
            Assert.Equal(ApplicationStrings.SwitchOff, converter.Convert(null, typeof(object), null, english));
            Assert.Null(converter.Convert(true, typeof(string), null, english));
        }
    }
}

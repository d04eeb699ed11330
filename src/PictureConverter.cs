/*
 * Turns a bound XNA Picture into a BitmapImage of its thumbnail for display; the conversion is
 * one-way and ConvertBack always throws.
 */
using System;
using System.Windows.Media.Imaging;
using System.Globalization;
using Microsoft.Xna.Framework.Media;
using System.Windows.Data;
using System.Windows;

namespace PhotoSlideshow
{
    public class PictureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MediaPlayer.Queue.ToString();

            // Expects the bound value to be a Picture; its thumbnail stream is decoded by
            // GetSource and then closed.
            using (System.IO.Stream stream = (value as Picture).GetThumbnail())
            {
                return GetSource(stream);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        public static BitmapImage GetSource(System.IO.Stream stream)
        {
            var image = new BitmapImage();
            // SetSource decodes the stream into the image right away; because GetSource is public
            // and static, other code can turn any image stream into a BitmapImage.
            image.SetSource(stream);
            return image;
        }
    
    }
}

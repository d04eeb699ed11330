/*
 * Loads library photos into the slideshow's picture controls. LoadSelectedPicture finds a
 * media-library picture by name. GetSource decodes that picture's stream into a MyImage, then
 * rewinds the same stream to read the JPEG orientation. From that orientation it either sets the
 * control's rotate angle or renders a turned copy. Both transition helpers call these two methods
 * in sequence for every slide.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework.Media;
using System.IO;
using PhotoSlideshow.Controls;
using System.Windows;
using PhotoSlideshow.ViewModel;

namespace PhotoSlideshow
{
    public class Utilities
    {
        /// <summary>
        /// The decoded bitmap is shown first, so a picture appears even if reading the orientation
        /// fails, and the finally block always picks the final source.
        /// </summary>
        public static void GetSource(Stream stream, MyImage image)
        {
            // NaN clears any fixed size, so the image sizes itself as with Auto.
            image.ImageOne.Height = Double.NaN;
            image.ImageOne.Width = Double.NaN;
            BitmapImage bitmap =  new BitmapImage();

            bitmap.SetSource(stream);
             
            image.ImageOne.Source = bitmap;

            Image original = new Image();
            // Width and height are swapped because a quarter turn trades them.
            WriteableBitmap rotated = new WriteableBitmap(bitmap.PixelHeight, bitmap.PixelWidth);
            // An orientation that the switch does not list, or a failed read, shows the picture unturned.
            image.ImageRotate.Angle = 0;
            try
            {
                // SetSource has already read the stream, so it must be rewound before the EXIF
                // reader can parse it from the start.
                stream.Position = 0;
                JpegInfo result = ExifReader.ReadJpeg(stream, "Photo");
                switch (result.Orientation)
                {
                    case ExifOrientation.TopLeft:
                    case ExifOrientation.Undefined:
                        image.ImageRotate.Angle = 0;
                        break;

                    case ExifOrientation.TopRight:
                        original.Source = bitmap;
                        original.Stretch = Stretch.None;

                        var transform = new RotateTransform();
                        transform.Angle = 90;
                        // Pivoting at half the height keeps the turned picture inside the swapped
                        // bitmap: for 400x300 the centre is (150,150), and the turned corners land
                        // at x 0–300 and y 0–400; for 300x400 it is (200,200).
                        transform.CenterX = transform.CenterY = bitmap.PixelHeight / 2;
                        rotated.Render(original, transform);
                        rotated.Invalidate();

                        break;

                    case ExifOrientation.BottomRight:
                        image.ImageRotate.Angle = 180;
                        break;

                    case ExifOrientation.BottomLeft:
                        image.ImageRotate.Angle = 270;
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Only the TopRight branch assigns original.Source, so only then is the rendered
                // copy used.
                if (original.Source != null)
                {
                    image.ImageOne.Source = rotated;
                }
                else
                {
                    image.ImageOne.Source = bitmap;
                }

            }
        }

        /// <summary>
        /// Returns null when no picture has that name, and SingleOrDefault throws if two pictures
        /// share it.
        /// </summary>
        public static Picture LoadSelectedPicture(string name)
        {
            MediaPlayer.Queue.ToString();
            using (var _Medialib = new MediaLibrary())
            using(var _Pictures = _Medialib.Pictures)
            {
             return ( from s in _Pictures where s.Name == name select s).SingleOrDefault();
            }
        }
    }
}

/*
 * Builds test JPEG bytes. ExifSegment assembles an APP1 Exif block by hand in either TIFF byte
 * order. Picture encodes a solid-colour bitmap with SkiaSharp and, when an orientation is given,
 * splices a big-endian Exif block in right after the SOI marker.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace PhotoSlideshow.Tests
{
    /// <summary>JPEG files and Exif segments for the tests.</summary>
    internal static class Jpegs
    {
        /// <summary>An Exif APP1 segment whose IFD0 holds a width tag and, if given, an orientation tag.</summary>
        public static byte[] ExifSegment(bool littleEndian, int? orientation)
        {
            var tiff = new List<byte>();
            void Short(int v) { if (littleEndian) { tiff.Add((byte)v); tiff.Add((byte)(v >> 8)); } else { tiff.Add((byte)(v >> 8)); tiff.Add((byte)v); } }
            // Int writes two Shorts in the order the byte order requires, so 8 becomes 08 00 00 00
            // little-endian and 00 00 00 08 big-endian.
            void Int(int v) { Short(littleEndian ? v & 0xFFFF : v >> 16); Short(littleEndian ? v >> 16 : v & 0xFFFF); }
            tiff.AddRange(littleEndian ? new byte[] { (byte)'I', (byte)'I' } : new byte[] { (byte)'M', (byte)'M' });
            Short(42);
            // An offset of 8, counted from the start of the TIFF header, puts IFD0 directly after
            // the 8-byte header. The entry count that follows is 1 or 2.
            Int(8);
            Short(orientation.HasValue ? 2 : 1);
            // Each 12-byte IFD entry is the tag, type 3 (SHORT), count 1, then the value padded to
            // four bytes with a zero Short.
            Short(0x100); Short(3); Int(1); Short(640); Short(0);
            if (orientation.HasValue) { Short(0x112); Short(3); Int(1); Short(orientation.Value); Short(0); }
            Int(0);
            var exif = new List<byte> { (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
            exif.AddRange(tiff);
            // The big-endian segment length counts its own two bytes plus the Exif header and the
            // TIFF data.
            var segment = new List<byte> { 0xFF, 0xE1, (byte)((exif.Count + 2) >> 8), (byte)(exif.Count + 2) };
            segment.AddRange(exif);
            return segment.ToArray();
        }

        /// <summary>A picture that decodes, carrying the orientation in an Exif segment where one is given.</summary>
        public static byte[] Picture(int width, int height, int? orientation = null)
        {
            byte[] encoded;
            using (var bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(SKColors.Teal);
                using (SKImage image = SKImage.FromBitmap(bitmap))
                using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 80))
                {
                    encoded = data.ToArray();
                }
            }
            if (!orientation.HasValue) return encoded;
            // Taking the first two bytes keeps SOI at the front, so the Exif segment comes before
            // all of the encoder's own segments.
            return encoded.Take(2).Concat(ExifSegment(false, orientation)).Concat(encoded.Skip(2)).ToArray();
        }
    }
}

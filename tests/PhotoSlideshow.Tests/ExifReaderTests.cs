using System.Collections.Generic;
using System.IO;
using PhotoSlideshow;
using Xunit;

namespace PhotoSlideshow.Tests
{
    public class ExifReaderTests
    {
        /// <summary>SOI, a JFIF segment, then an Exif segment whose IFD0 holds a width tag and, if given, an orientation tag.</summary>
        private static byte[] Jpeg(bool littleEndian, int? orientation)
        {
            var tiff = new List<byte>();
            void Short(int v) { if (littleEndian) { tiff.Add((byte)v); tiff.Add((byte)(v >> 8)); } else { tiff.Add((byte)(v >> 8)); tiff.Add((byte)v); } }
            void Int(int v) { Short(littleEndian ? v & 0xFFFF : v >> 16); Short(littleEndian ? v >> 16 : v & 0xFFFF); }
            tiff.AddRange(littleEndian ? new byte[] { (byte)'I', (byte)'I' } : new byte[] { (byte)'M', (byte)'M' });
            Short(42);
            Int(8);
            Short(orientation.HasValue ? 2 : 1);
            Short(0x100); Short(3); Int(1); Short(640); Short(0);
            if (orientation.HasValue) { Short(0x112); Short(3); Int(1); Short(orientation.Value); Short(0); }
            Int(0);
            var exif = new List<byte> { (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
            exif.AddRange(tiff);
            var file = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xE1, (byte)((exif.Count + 2) >> 8), (byte)(exif.Count + 2) };
            file.AddRange(exif);
            file.AddRange(new byte[] { 0xFF, 0xDA, 0, 2, 0xFF, 0xD9 });
            return file.ToArray();
        }

        [Theory]
        [InlineData(false, 6, ExifOrientation.TopRight)]
        [InlineData(true, 3, ExifOrientation.BottomRight)]
        public void ReadsOrientationInEitherByteOrder(bool littleEndian, int value, ExifOrientation expected)
        {
            JpegInfo info = ExifReader.ReadJpeg(new MemoryStream(Jpeg(littleEndian, value)), "Photo");

            Assert.Equal(expected, info.Orientation);
        }

        [Fact]
        public void JpegWithoutOrientationIsUndefined()
        {
            Assert.Equal(ExifOrientation.Undefined, ExifReader.ReadJpeg(new MemoryStream(Jpeg(true, null)), "Photo").Orientation);
            Assert.Equal(ExifOrientation.Undefined, ExifReader.ReadJpeg(new MemoryStream(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }), "Photo").Orientation);
        }
    }
}

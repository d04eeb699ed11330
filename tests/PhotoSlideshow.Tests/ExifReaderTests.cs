/*
 * Builds minimal JPEG byte streams around a generated Exif segment and checks that
 * ExifReader.ReadJpeg takes the orientation tag in either byte order. It also checks that the
 * result is Undefined when the tag is missing, or when there is no Exif segment at all.
 */
using System.Collections.Generic;
using System.IO;
using PhotoSlideshow;
using Xunit;

namespace PhotoSlideshow.Tests
{
    public class ExifReaderTests
    {
        /// <summary>SOI, a JFIF segment, an Exif segment, then SOS and EOI.</summary>
        private static byte[] Jpeg(bool littleEndian, int? orientation)
        {
            // SOI, then an APP0 segment with length 4: two length bytes and two zero bytes. To
            // reach the Exif segment, the reader has to skip segments by their length field.
            var file = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0 };
            file.AddRange(Jpegs.ExifSegment(littleEndian, orientation));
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

/*
 * Reads the orientation of a JPEG picture. ReadJpeg walks the JPEG markers from SOI to the Exif APP1
 * segment, checks the TIFF header's byte order, and reads the Orientation tag of IFD0 with ExifIO in
 * that order. A picture without the tag gives ExifOrientation.Undefined.
 */
using System;
using System.IO;

namespace PhotoSlideshow
{
    public class JpegInfo
    {
        public ExifOrientation Orientation { get; set; }
    }

    public static class ExifReader
    {
        public static JpegInfo ReadJpeg(Stream stream, string name)
        {
            JpegInfo info = new JpegInfo { Orientation = ExifOrientation.Undefined };
            if (stream.ReadByte() != JpegId.START || stream.ReadByte() != JpegId.SOI)
                return info;

            while (true)
            {
                int start = stream.ReadByte();
                int marker = stream.ReadByte();
                if (start != JpegId.START || marker < 0 || marker == JpegId.SOS || marker == JpegId.EOI)
                    return info;

                // The segment length is big-endian and counts its own two bytes.
                Byte[] lengthBytes = ReadBytes(stream, 2);
                if (lengthBytes == null)
                    return info;
                int length = ExifIO.ReadUShort(lengthBytes, 0, false) - 2;
                Byte[] segment = ReadBytes(stream, length);
                if (segment == null)
                    return info;

                if (marker == JpegId.EXIF && length > 14 && segment[0] == 'E' && segment[1] == 'x' && segment[2] == 'i' && segment[3] == 'f')
                {
                    ReadIfd0(segment, info);
                    return info;
                }
            }
        }

        private static void ReadIfd0(Byte[] segment, JpegInfo info)
        {
            // The TIFF header follows "Exif\0\0": "II" for little-endian, "MM" for big-endian.
            const int tiff = 6;
            bool littleEndian = segment[tiff] == 'I';
            int ifd = tiff + (int)ExifIO.ReadUInt(segment, tiff + 4, littleEndian);
            if (ifd + 2 > segment.Length)
                return;
            int count = ExifIO.ReadUShort(segment, ifd, littleEndian);
            for (int i = 0; i < count; i++)
            {
                int entry = ifd + 2 + i * 12;
                if (entry + 12 > segment.Length)
                    return;
                if (ExifIO.ReadUShort(segment, entry, littleEndian) == (int)ExifId.Orientation
                    && ExifIO.ReadUShort(segment, entry + 2, littleEndian) == (int)ExifTagFormat.USHORT)
                {
                    info.Orientation = (ExifOrientation)ExifIO.ReadUShort(segment, entry + 8, littleEndian);
                    return;
                }
            }
        }

        private static Byte[] ReadBytes(Stream stream, int count)
        {
            if (count < 0)
                return null;
            Byte[] buffer = new Byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }
    }
}

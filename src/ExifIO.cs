/*
 * Reads 16-, 32- and 64-bit integers and floating-point values from a byte array at a given
 * offset, in either little- or big-endian order. Each method compares the requested order with
 * BitConverter.IsLittleEndian: when they match, BitConverter reads the bytes where they are, and
 * when they differ, the bytes are copied in reverse order into a new array, which is then read
 * from index 0.
 */
using System;

namespace PhotoSlideshow
{
    public static class ExifIO
    {
        public static Int16 ReadShort(Byte[] Data, Int32 offset, Boolean littleEndian)
        {

            // The test is true when the requested order matches the machine's order. For example,
            // a big-endian request on a little-endian machine makes it false.
            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToInt16(Data, offset);

            else
            {
                // Reverses the two bytes. For bytes 0x12 0x34 read as big-endian on a
                // little-endian machine, Read becomes {0x34, 0x12}, and ToInt16 returns 0x1234.
                // Data must hold at least offset + 2 bytes, or the indexing throws.
                Byte[] Read = new Byte[] { Data[offset + 1], Data[offset] };

                return BitConverter.ToInt16(Read, 0);
            }

        }



        public static UInt16 ReadUShort(Byte[] Data, Int32 offset, Boolean littleEndian)
        {
            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToUInt16(Data, offset);

            else
            {
                Byte[] Read = new Byte[] { Data[offset + 1], Data[offset] };

                return BitConverter.ToUInt16(Read, 0);
            }
        }



        public static Int32 ReadInt(Byte[] Data, Int32 offset, Boolean littleEndian)
        {

            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToInt32(Data, offset);

            else
            {
                // Reverses all four bytes, so Data must hold bytes up to offset + 3.
                Byte[] Read = new Byte[] { Data[offset + 3], Data[offset + 2], Data[offset + 1], Data[offset] };

                return BitConverter.ToInt32(Read, 0);
            }
        }



        public static UInt32 ReadUInt(Byte[] Data, Int32 offset, Boolean littleEndian)
        {

            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToUInt32(Data, offset);

            else
            {
                Byte[] Read = new Byte[] { Data[offset + 3], Data[offset + 2], Data[offset + 1], Data[offset] };

                return BitConverter.ToUInt32(Read, 0);
            }
        }



        public static Single ReadSingle(Byte[] Data, Int32 offset, Boolean littleEndian)
        {

            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToSingle(Data, offset);

            else
            {
                // A float has the same four-byte reversal as the integer readers.
                Byte[] Read = new Byte[] { Data[offset + 3], Data[offset + 2], Data[offset + 1], Data[offset] };

                return BitConverter.ToSingle(Read, 0);
            }
        }



        public static Double ReadDouble(Byte[] Data, Int32 offset, Boolean littleEndian)
        {

            if ((littleEndian && BitConverter.IsLittleEndian) || (!littleEndian && !BitConverter.IsLittleEndian))

                return BitConverter.ToDouble(Data, offset);

            else
            {
                // A double reverses eight bytes, so Data must extend through offset + 7.
                Byte[] Read = new Byte[] { Data[offset + 7], Data[offset + 6], Data[offset + 5], Data[offset + 4], Data[offset + 3], Data[offset + 2], Data[offset + 1], Data[offset] };

                return BitConverter.ToDouble(Read, 0);
            }
        }
    }
}

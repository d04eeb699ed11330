/*
 * EXIF data format codes, numbered from 1. NUM_FORMATS equals DOUBLE (12), so it is both the
 * highest code and the number of formats.
 */
namespace PhotoSlideshow {
    public enum ExifTagFormat {
        BYTE = 1,
        STRING = 2,
        USHORT = 3,
        ULONG = 4,
        URATIONAL = 5,
        SBYTE = 6,
        UNDEFINED = 7,
        SSHORT = 8,
        SLONG = 9,
        SRATIONAL = 10,
        SINGLE = 11,
        DOUBLE = 12,
        NUM_FORMATS = DOUBLE,
    }
}

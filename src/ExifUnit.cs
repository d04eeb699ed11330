/*
 * Resolution unit codes, numbered from 1 with no zero member.
 */
namespace PhotoSlideshow {
    public enum ExifUnit {
        Undefined = 1,
        Inch = 2,
        Centimeter = 3,
    }
}

/*
 * Side of a GPS longitude, with Unknown as the zero default.
 */
namespace PhotoSlideshow {
    public enum ExifGpsLongitudeRef {
        Unknown = 0,
        East = 1,
        West = 2,
    }
}

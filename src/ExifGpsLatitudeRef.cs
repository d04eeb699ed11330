/*
 * Hemisphere of a GPS latitude, with Unknown as the zero default.
 */
namespace PhotoSlideshow {
    public enum ExifGpsLatitudeRef {
        Unknown = 0,
        North = 1,
        South = 2,
    }
}

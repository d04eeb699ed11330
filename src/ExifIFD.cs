/*
 * Tag numbers that point to the Exif and GPS sub-directories in EXIF data.
 */
namespace PhotoSlideshow {
    #region Using Directives

    #endregion

    public enum ExifIFD {
        Exif = 0x8769,
        Gps = 0x8825,
    }
}

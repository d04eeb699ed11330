/*
 * Orientation tag values; only 1, 3, 6 and 8 are named, plus Undefined.
 */
namespace PhotoSlideshow {
    #region Using Directives

    #endregion

    public enum ExifOrientation {
        TopLeft = 1,
        BottomRight = 3,
        TopRight = 6,
        BottomLeft = 8,
        Undefined = 9,
    }
}

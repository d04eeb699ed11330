/*
 * EXIF tag numbers for the fields named below. Unknown (-1) lies outside the unsigned 16-bit tag
 * range, so it cannot match a real tag. The members are not in numeric order.
 */
namespace PhotoSlideshow {
    #region Using Directives

    #endregion

    public enum ExifId {
        Unknown = -1,
        ImageWidth = 0x100,
        ImageHeight = 0x101,
        Orientation = 0x112,
        XResolution = 0x11A,
        YResolution = 0x11B,
        ResolutionUnit = 0x128,
        DateTime = 0x132,
        Description = 0x10E,
        Make = 0x10F,
        Model = 0x110,
        Software = 0x131,
        Artist = 0x13B,
        ThumbnailOffset = 0x201,
        ThumbnailLength = 0x202,
        ExposureTime = 0x829A,
        FNumber = 0x829D,
        Copyright = 0x8298,
        FlashUsed = 0x9209,
        UserComment = 0x9286,
    }
}

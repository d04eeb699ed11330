/*
 * Bit field for the flash tag. Auto (24) equals On | Off, so a bit test for On also matches Auto.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using System;

    #endregion

    [Flags]
    public enum ExifFlash {
        No = 0,
        Fired = 1,
        StrobeReturnLightDetected = 6,
        On = 8,
        Off = 16,
        Auto = 24,
        FlashFunctionPresent = 32,
        RedEyeReduction = 64,
    }
}

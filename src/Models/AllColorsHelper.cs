/*
 * Supplies a fixed list of color names as plain strings, in alphabetical order. Every new instance
 * fills itself in its constructor, so each instance is a separate copy of the same 101 names that
 * can be changed on its own. Because it is a List<string>, it can be bound directly as an items
 * source, and a chosen color is just a string that callers compare with stored values.
 */
namespace PhotoSlideshow.Models {
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Lookups such as Contains or IndexOf use default string equality, which is exact and
    /// case-sensitive, so "darkgoldenrod" would not match "DarkGoldenrod".
    /// </summary>
    public class AllColorsHelper : List<string> {
        /// <summary>
        /// The order matters to anything that keeps an index into this list, because inserting a
        /// name shifts every later index by one. The list has no White, Black, Gray or Silver
        /// entries. Aqua and Cyan are separate entries, as are Fuchsia and Magenta, although the
        /// standard named-color set defines each pair as the same color.
        /// </summary>
        public AllColorsHelper() {
            Add("Aqua");
            Add("Aquamarine");
            Add("Blue");
            Add("BlueViolet");
            Add("Brown");
            Add("BurlyWood");
            Add("CadetBlue");
            Add("Chartreuse");
            Add("Chocolate");
            Add("Coral");
            Add("CornflowerBlue");
            Add("Crimson");
            Add("Cyan");
            Add("DarkBlue");
            Add("DarkCyan");
            Add("DarkGoldenrod");
            Add("DarkGray");
            Add("DarkGreen");
            Add("DarkKhaki");
            Add("DarkMagenta");
            Add("DarkOliveGreen");
            Add("DarkOrange");
            Add("DarkOrchid");
            Add("DarkRed");
            Add("DarkSalmon");
            Add("DarkSeaGreen");
            Add("DarkSlateBlue");
            Add("DarkSlateGray");
            Add("DarkTurquoise");
            Add("DarkViolet");
            Add("DeepPink");
            Add("DeepSkyBlue");
            Add("DodgerBlue");
            Add("Firebrick");
            Add("ForestGreen");
            Add("Fuchsia");
            Add("Gold");
            Add("Goldenrod");
            Add("Green");
            Add("GreenYellow");
            Add("HotPink");
            Add("IndianRed");
            Add("Indigo");
            Add("Khaki");
            Add("LawnGreen");
            Add("LightBlue");
            Add("LightCoral");
            Add("LightCyan");
            Add("LightGreen");
            Add("LightPink");
            Add("LightSalmon");
            Add("LightSeaGreen");
            Add("LightSkyBlue");
            Add("Lime");
            Add("LimeGreen");
            Add("Magenta");
            Add("Maroon");
            Add("MediumAquamarine");
            Add("MediumBlue");
            Add("MediumOrchid");
            Add("MediumPurple");
            Add("MediumSeaGreen");
            Add("MediumSlateBlue");
            Add("MediumSpringGreen");
            Add("MediumTurquoise");
            Add("MediumVioletRed");
            Add("MidnightBlue");
            Add("Navy");
            Add("Olive");
            Add("OliveDrab");
            Add("Orange");
            Add("OrangeRed");
            Add("Orchid");
            Add("PaleGoldenrod");
            Add("PaleGreen");
            Add("PaleTurquoise");
            Add("PaleVioletRed");
            Add("Peru");
            Add("Pink");
            Add("Plum");
            Add("PowderBlue");
            Add("Purple");
            Add("Red");
            Add("RosyBrown");
            Add("RoyalBlue");
            Add("Salmon");
            Add("SandyBrown");
            Add("SeaGreen");
            Add("Sienna");
            Add("SkyBlue");
            Add("SlateGray");
            Add("SpringGreen");
            Add("SteelBlue");
            Add("Tan");
            Add("Teal");
            Add("Thistle");
            Add("Tomato");
            Add("Turquoise");
            Add("Violet");
            Add("Yellow");
            Add("YellowGreen");
        }
    }
}

/*
 * Builds the language choices for the settings page: a "Default" entry first, then six fixed
 * cultures. Each entry pairs a localized display name from the resources with a culture code. The
 * names are read once, when the list is constructed, so a list built before the UI language
 * changes keeps the old names.
 */
namespace PhotoSlideshow.Models {
    #region Using Directives

    using System.Collections.Generic;
    using Assets.Rescources;

    #endregion

    public class CultureList : List<Culture> {
        public CultureList() {
            // Its code "Default" is a marker, not a culture name, so unlike the other codes it
            // cannot be passed to a CultureInfo constructor. Its display name is also not
            // localized.
            var cultureDefault = new Culture {
                LangName = "Default",
                LangCulture = "Default"
            };
            Add(cultureDefault);

            // SystemSettings finds the saved choice by comparing LangCulture strings, so these
            // codes must stay unique and unchanged.
            var cultureEnUs = new Culture {
                LangName = ApplicationStrings.LangRegionNameEnUS,
                LangCulture = "en-US"
            };
            Add(cultureEnUs);

            var cultureDe = new Culture {
                LangName = ApplicationStrings.LangRegionNameDe,
                LangCulture = "de-DE"
            };
            Add(cultureDe);

            var cultureEs = new Culture {
                LangName = ApplicationStrings.LangRegionNameEs,
                LangCulture = "es-ES"
            };
            Add(cultureEs);

            var cultureFr = new Culture {
                LangName = ApplicationStrings.LangRegionNameFr,
                LangCulture = "fr-FR"
            };
            Add(cultureFr);

            var cultureIt = new Culture {
                LangName = ApplicationStrings.LangRegionNameIt,
                LangCulture = "it-IT"
            };
            Add(cultureIt);

            var culturePl = new Culture {
                LangName = ApplicationStrings.LangRegionNamePl,
                LangCulture = "pl-PL"
            };
            Add(culturePl);
        }
    }
}

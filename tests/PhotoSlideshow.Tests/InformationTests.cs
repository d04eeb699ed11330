/*
 * Drives the built phone host through sessions that start from the main page's menu, and checks
 * what the about and how-to pages print. The about session taps the support and other-apps links,
 * whose effects appear as printed [Task] lines. It then goes back and checks that the main page
 * returns with a.jpg on screen.
 */
using System.Reflection;
using PhotoSlideshow.Assets.Rescources;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The about and how-to pages that the main page's menu opens.</summary>
    public class InformationTests
    {
        [Fact]
        public void AboutShowsVersionAndCopyrightAndOffersSupportMailAndOtherApps()
        {
            using (Phone phone = Phone.WithPictures("a.jpg"))
            {
                Assembly app = typeof(App).Assembly;
                string copyright = app.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;

                string about = phone.Session("menu " + ApplicationStrings.About, "show", "tap " + ApplicationStrings.SupportText,
                    "tap " + ApplicationStrings.SeeOther, "back", "show");

                Assert.Contains("TextBlock TextBlockVersion \"" + app.GetName().Version + "\"", about);
                Assert.Contains("TextBlock TextBlockCopy \"" + copyright + "\"", about);
                Assert.Contains("[Task] EmailComposeTask To=Support@MelveNixSolutions.example Subject=" + ApplicationStrings.DigiFrameSupport, about);
                Assert.Contains("[Task] MarketplaceSearchTask SearchTerms=MelveNix Solutions", about);
                Assert.Matches(@"\[Navigated\] /MainPage\.xaml\s+> show\s+page /MainPage\.xaml(.|\n)*picture a\.jpg .* on screen", about);
            }
        }

        [Fact]
        public void HowToShowsItsTitleAndTextUntilBack()
        {
            using (Phone phone = Phone.WithPictures("a.jpg"))
            {
                // The menu label and the expected text are compared in the form the host prints
                // them, with line breaks written as \n.
                string howTo = Phone.Printed(ApplicationStrings.HowToUseIt);

                string screen = phone.Session("menu " + howTo, "show", "back");

                Assert.Contains("page /HowTo.xaml", screen);
                Assert.Contains("TextBlock \"" + ApplicationStrings.HowTo + "\"", screen);
                Assert.Contains("TextBlock \"" + howTo + "\"", screen);
                // Everything printed before the final quit must end with the return to the main
                // page, which shows that back left the how-to page.
                Assert.EndsWith("[Navigated] /MainPage.xaml", screen.Substring(0, screen.LastIndexOf("> quit")).TrimEnd());
            }
        }
    }
}

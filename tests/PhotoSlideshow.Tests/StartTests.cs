/*
 * Launches the app in three starting states: pictures present, an empty pictures folder, and no
 * folder. Each launch is checked through the screen dump.
 */
using System;
using System.IO;
using PhotoSlideshow.Assets.Rescources;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The phone launches the app to its main page.</summary>
    public class StartTests
    {
        [Fact]
        public void LaunchShowsTheFirstPictureTurnedAsItsOrientationSaysWithClockAndMenu()
        {
            using (var phone = new Phone())
            {
                // The third argument is an orientation; c.jpg has none.
                phone.AddPicture("a.jpg", 64, 48, 3);
                phone.AddPicture("b.jpg", 40, 30, 6);
                phone.AddPicture("c.jpg", 32, 32);

                string screen = phone.Session("show");

                // The page line must show portrait and both idle detection modes disabled.
                Assert.Contains("page /MainPage.xaml PortraitUp UserIdleDetectionMode=Disabled ApplicationIdleDetectionMode=Disabled", screen);
                // a.jpg keeps 64x48 at angle 180, while b.jpg at orientation 6 is reported as
                // 30x40 with a turned copy, already loaded off screen.
                Assert.Matches(@"picture a\.jpg 64x48 angle 180 TranslateX=0 .* on screen", screen);
                Assert.Matches(@"picture b\.jpg 30x40 turned copy angle 90 .* off screen", screen);
                Assert.Contains("TextBlock \"" + DateTime.Now.ToShortDateString() + "\"", screen);
                // The items are joined by newlines, so both their order and their indent must
                // match the dump.
                string menu = string.Join(Environment.NewLine, "ApplicationBar", "  menu " + ApplicationStrings.Play, "  menu " + ApplicationStrings.HideClock,
                    "  menu " + ApplicationStrings.SelectPictures, "  menu " + ApplicationStrings.Transitions, "  menu " + ApplicationStrings.SystemSettings,
                    "  menu " + Phone.Printed(ApplicationStrings.HowToUseIt), "  menu " + ApplicationStrings.About);
                Assert.Contains(menu, screen);
            }
        }

        [Fact]
        public void EmptyPicturesFolderShowsNoPicturesWithoutTheMenu()
        {
            using (var phone = new Phone())
            {
                Directory.CreateDirectory(phone.Pictures);

                string screen = phone.Session("show");

                Assert.Contains("TextBlock NoPictures \"" + ApplicationStrings.NoPictures + "\"", screen);
                Assert.DoesNotContain("ApplicationBar", screen);
            }
        }

        [Fact]
        public void WithoutPicturesFolderZuneMsgShowsUntilItsButtonFindsThePictures()
        {
            using (var phone = new Phone())
            {
                // With no folder, ZuneMsg shows and no picture does, even before any picture is
                // added.
                Assert.Contains("Grid ZuneMsg", phone.Send("show"));
                Assert.DoesNotContain("picture", phone.Send("show"));
                phone.AddPicture("a.jpg", 20, 10);

                // After a picture is added, the ZuneClose tap must hide the message and show a.jpg
                // at 20x10, angle 0.
                string screen = phone.Send("tap " + ApplicationStrings.ZuneClose, "show");

                Assert.DoesNotContain("ZuneMsg", screen);
                Assert.Matches(@"picture a\.jpg 20x10 angle 0 TranslateX=0 .* on screen", screen);
                phone.Quit();
            }
        }
    }
}

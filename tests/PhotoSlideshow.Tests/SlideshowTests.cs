/*
 * Each test builds its own Phone, drives the main page with text commands and checks the screen
 * dump that a closing "show" returns. Commands sent through one Phone keep its state from call to
 * call, so the order of Send calls in a test is part of what it checks. Phone.OnScreen pulls a
 * picture name out of a dump, and most assertions compare those names. Tests that use Send end
 * with Quit, while the Session-based test does not.
 */
using System;
using System.Text.RegularExpressions;
using PhotoSlideshow.Assets.Rescources;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The main page's slideshow: play and pause, transitions, swipes, orientation, the trial reminder and the clock.</summary>
    public class SlideshowTests
    {
        [Fact]
        public void PlayHoldAndDoubleTapEachStartAPausedShowAndPauseARunningOne()
        {
            // With five pictures, menu Play starts the show and hides the ApplicationBar, hold
            // pauses and brings back the Play item, the first doubletap restarts and the second
            // pauses.
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg"))
            {
                Assert.DoesNotContain("ApplicationBar", phone.Send("menu " + ApplicationStrings.Play, "show"));
                Assert.Contains("  menu " + ApplicationStrings.Play, phone.Send("hold", "show"));
                Assert.DoesNotContain("ApplicationBar", phone.Send("doubletap", "show"));
                string paused = phone.Send("doubletap", "show");
                Assert.Contains("  menu " + ApplicationStrings.Play, paused);
                // The picture after 30 more waits must match the one at the pause, so a paused
                // show must not advance.
                Assert.Equal(Phone.OnScreen(paused), Phone.OnScreen(phone.Send("wait 30", "show")));
                phone.Quit();
            }
        }

        [Fact]
        public void WithoutPicturesPlayHoldAndDoubleTapDoNothing()
        {
            using (var phone = new Phone())
            {
                // The folder is created empty, which takes the NoPictures path rather than the
                // ZuneMsg one that a missing folder gives.
                System.IO.Directory.CreateDirectory(phone.Pictures);

                // All inputs go through one Session; the dump must have no "[Unhandled]" entry and
                // no ApplicationBar.
                string screen = phone.Session("menu " + ApplicationStrings.Play, "hold", "doubletap", "wait 20", "show");

                Assert.Contains("TextBlock NoPictures", screen);
                Assert.DoesNotContain("[Unhandled]", screen);
                Assert.DoesNotContain("ApplicationBar", screen);
            }
        }

        /// <summary>Each transition alone, with play time 2: the first swap comes at once, then one each interval, wrapping after the last picture; a pause stops it with a picture on screen.</summary>
        [Theory]
        [InlineData("Transition1", 1, 4)]
        [InlineData("Transition2", 4, 9)]
        [InlineData("Transition3", 6, 9)]
        [InlineData("Transition4", 1, 9)]
        [InlineData("Transition5", 2, 9)]
        public void EachTransitionPutsTheNextPictureOnScreenEachIntervalAndWraps(string transition, int first, int interval)
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg"))
            {
                // Sets the play time picker to 2 before any transition is chosen.
                phone.Send("menu " + ApplicationStrings.Transitions, "pick ListPickerPlay 2");
                // The test takes Transition2 to be the only one selected at first, so tapping it
                // turns it off and tapping the wanted one leaves that one alone; the Transition2
                // case keeps the starting set.
                if (transition != "Transition2") phone.Send("tap Transition2", "tap " + transition);
                phone.Send("back", "menu " + ApplicationStrings.Play);

                // For Transition3, 6 waits bring b.jpg, then each 9 waits bring c.jpg, then a.jpg
                // after the wrap, then b.jpg again.
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("wait " + first, "show")));
                Assert.Equal("c.jpg", Phone.OnScreen(phone.Send("wait " + interval, "show")));
                Assert.Equal("a.jpg", Phone.OnScreen(phone.Send("wait " + interval, "show")));
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("wait " + interval, "show")));
                string paused = phone.Send("hold", "show");
                // The pattern needs a single token with no spaces, so some picture, not an empty
                // slot, is on screen when held.
                Assert.Matches(@"^\S+$", Phone.OnScreen(paused));
                // Waiting two intervals after the hold must leave the same picture.
                Assert.Equal(Phone.OnScreen(paused), Phone.OnScreen(phone.Send("wait " + interval * 2, "show")));
                phone.Quit();
            }
        }

        [Fact]
        public void SwipesWhilePausedBringTheNeighbouringPicturesAndAShortDragSnapsBack()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg"))
            {
                // While paused, a drag of -200 moves forward to b.jpg, a drag of 200 goes back to
                // a.jpg, and another drag of 200 wraps to the last picture, e.jpg.
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("drag -200", "wait 1", "show")));
                Assert.Equal("a.jpg", Phone.OnScreen(phone.Send("drag 200", "wait 1", "show")));
                Assert.Equal("e.jpg", Phone.OnScreen(phone.Send("drag 200", "wait 1", "show")));
                // A drag of 30 must leave e.jpg with angle 0 and TranslateX=0, which means the
                // slide returned to its place.
                string snapped = phone.Send("drag 30", "wait 1", "show");
                Assert.Equal("e.jpg", Phone.OnScreen(snapped));
                Assert.Matches(@"picture e\.jpg \S+ angle 0 TranslateX=0 ", snapped);
                phone.Quit();
            }
        }

        /// <summary>A picture turned by its Exif, or of an orientation that no case lists, in the image that held a.jpg turned by 180.</summary>
        [Theory]
        [InlineData(6, "turned copy angle 90")]
        [InlineData(2, "angle 0")]
        public void APictureShowsAtItsOwnExifAngleWhateverPictureItsImageHeldBefore(int orientation, string angle)
        {
            using (var phone = new Phone())
            {
                phone.AddPicture("a.jpg", 40, 30, 3);
                phone.AddPicture("b.jpg", 40, 30, orientation);
                // With two pictures, forward drags go b, then a after the wrap, then b again, so
                // b.jpg lands in an image that last showed a turned picture and must still show
                // its own angle.
                Assert.Matches(@"picture b\.jpg \S+ " + angle + " .* on screen", phone.Send("drag -200", "wait 1", "show"));
                Assert.Matches(@"picture a\.jpg .* angle 180 .* on screen", phone.Send("drag -200", "wait 1", "show"));
                Assert.Matches(@"picture b\.jpg \S+ " + angle + " .* on screen", phone.Send("drag -200", "wait 1", "show"));
                phone.Quit();
            }
        }

        [Fact]
        public void TurningThePhoneResizesTheSlideTheCubeAndTheTrialPopup()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg"))
            {
                // TranslateX is checked in each orientation while the show is paused and no
                // transition has been changed.
                Assert.Contains("TranslateX=800 ", phone.Send("rotate landscapeleft", "show"));
                Assert.Contains("TranslateX=510 ", phone.Send("rotate portrait", "show"));
                // Leaves Transition3 alone, plays, and waits 60 so that the trial popup, which the
                // reminder test opens at that point, is up for the size checks.
                phone.Send("menu " + ApplicationStrings.Transitions, "tap Transition2", "tap Transition3", "back", "menu " + ApplicationStrings.Play, "wait 60");

                string landscape = phone.Send("rotate landscapeleft", "show");
                // Each orientation is checked for the cube's CenterOfRotationZ, the grid and stack
                // panel sizes and the popup text width.
                Assert.Matches("picture \\S+ .* CenterOfRotationZ=-320 .* on screen", landscape);
                Assert.Contains("Grid LocationGrid1 Width=800 Height=480", landscape);
                Assert.Contains("StackPanel LocationStackPanel1 Height=355", landscape);
                Assert.Contains("TextBlock LocPopupText1 Width=544", landscape);
                string portrait = phone.Send("rotate portrait", "show");
                Assert.Matches("picture \\S+ .* CenterOfRotationZ=-240 .* on screen", portrait);
                Assert.Contains("Grid LocationGrid1 Width=480 Height=800", portrait);
                Assert.Contains("StackPanel LocationStackPanel1 Height=400", portrait);
                Assert.Contains("TextBlock LocPopupText1 Width=460", portrait);
                phone.Quit();
            }
        }

        [Fact]
        public void AMinuteIntoAShowTheTrialReminderOpensUntilClosedAndNotWhilePaused()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg"))
            {
                // The reminder text passes through Phone.Printed and is wrapped in quotes, the
                // form the dump uses for text.
                string trialText = "\"" + Phone.Printed(ApplicationStrings.TrialText) + "\"";
                // After 59 waits there is no popup; one more wait opens it.
                Assert.DoesNotContain("TrialPopup", phone.Send("menu " + ApplicationStrings.Play, "wait 59", "show"));
                string reminder = phone.Send("wait 1", "show");
                Assert.Contains("Popup TrialPopup", reminder);
                Assert.Contains(trialText, reminder);

                // Tapping Detail must log a MarketplaceDetailTask for Applications and close the
                // popup; 60 more waits open it again.
                string market = phone.Send("tap " + ApplicationStrings.Detail, "show");
                Assert.Contains("[Task] MarketplaceDetailTask ContentType=Applications", market);
                Assert.DoesNotContain("TrialPopup", market);
                Assert.Contains("Popup TrialPopup", phone.Send("wait 60", "show"));
                // Cancel closes it, and after a hold even 120 waits must not open it.
                Assert.DoesNotContain("TrialPopup", phone.Send("tap " + ApplicationStrings.Cancel, "show"));
                Assert.DoesNotContain("TrialPopup", phone.Send("hold", "wait 120", "show"));
                phone.Quit();
            }
        }

        [Fact]
        public void TheClockHidesAndShowsFromTheMenuAndRefreshesEachMinute()
        {
            using (Phone phone = Phone.WithPictures("a.jpg"))
            {
                string hidden = phone.Send("menu " + ApplicationStrings.HideClock, "show");
                Assert.DoesNotContain("Clock Clock", hidden);
                Assert.Contains("  menu " + ApplicationStrings.ShowClock, hidden);

                // Times taken before and after the Send bracket a minute rollover, so either short
                // time is accepted.
                DateTime before = DateTime.Now;
                string shown = phone.Send("menu " + ApplicationStrings.ShowClock, "wait 60", "show");
                DateTime after = DateTime.Now;
                Assert.Contains("Clock Clock", shown);
                Assert.Contains("  menu " + ApplicationStrings.HideClock, shown);
                // Captures the first TextBlock under Clock Clock and LayoutRoot; with no match
                // Groups[1].Value is empty and the Contains fails.
                string time = Regex.Match(shown, "Clock Clock\\s+StackPanel LayoutRoot\\s+TextBlock \"([^\"]*)\"").Groups[1].Value;
                Assert.Contains(time, new[] { before.ToShortTimeString(), after.ToShortTimeString() });
                phone.Quit();
            }
        }

        [Fact]
        public void ComingBackFromAMenuPageShowsTheAlbumAgainPaused()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg"))
            {
                // Two forward drags while paused reach c.jpg.
                Assert.Equal("c.jpg", Phone.OnScreen(phone.Send("drag -200", "wait 1", "drag -200", "wait 1", "show")));
                // Plays for 4 waits, holds, then opens the About page.
                phone.Send("menu " + ApplicationStrings.Play, "wait 4", "hold", "menu " + ApplicationStrings.About);

                // After going back and waiting 30, the main page must be shown again with a.jpg
                // rather than c.jpg, and with the Play item, meaning paused.
                string back = phone.Send("back", "wait 30", "show");

                Assert.Contains("[Navigated] /MainPage.xaml", back);
                Assert.Equal("a.jpg", Phone.OnScreen(back));
                Assert.Contains("  menu " + ApplicationStrings.Play, back);
                phone.Quit();
            }
        }
    }
}

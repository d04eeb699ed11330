/*
 * Runs the phone host through user sessions to check the select-pictures, transitions and system
 * pages. It also checks that their settings reach the slideshow and survive a relaunch on the same
 * home. Send keeps the app running between calls, while Session quits after its commands, so the
 * next call launches the app again. AppSettingsTests instead works in-process on the settings
 * store of the in-process app, so it shares HelperTests' collection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PhotoSlideshow.Assets.Rescources;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The pictures, transitions and system settings pages, and settings kept across launches.</summary>
    public class SettingsTests
    {
        private static string CheckBoxes(string screen)
        {
            // Lists checkbox states in screen order. The pattern needs the state right after
            // "CheckBox " and then a line end, so labelled boxes such as All, which print their
            // text first, are left out.
            return string.Join(" ", Regex.Matches(screen, @"CheckBox (checked|unchecked)\r?\n").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void SelectedPicturesAreCountedClearedAndAloneShownWhenAllIsOff()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg"))
            {
                string page = phone.Send("menu " + ApplicationStrings.SelectPictures, "show");
                Assert.Contains("TextBlock \"0 " + ApplicationStrings.PicSelected + "\"", page);
                // The first checkbox belongs to e.jpg. With that reversed order, check 2 and check
                // 4 pick d.jpg and b.jpg, which is what the slideshow below shows.
                Assert.Matches(@"CheckBox unchecked\s+Image Width=100 Height=100 picture e\.jpg 32x24", page);
                Assert.Equal("unchecked unchecked unchecked unchecked unchecked", CheckBoxes(page));

                string two = phone.Send("check 2", "check 4", "show");
                Assert.Contains("TextBlock \"2 " + ApplicationStrings.PicSelected + "\"", two);
                Assert.Equal("unchecked checked unchecked checked unchecked", CheckBoxes(two));
                string cleared = phone.Send("tap " + ApplicationStrings.PicClear, "show");
                Assert.Contains("TextBlock \"0 " + ApplicationStrings.PicSelected + "\"", cleared);
                Assert.Equal("unchecked unchecked unchecked unchecked unchecked", CheckBoxes(cleared));
                // In landscape the checkbox borders are laid out 158 wide.
                Assert.Contains("Border chkBorder Width=158", phone.Send("rotate landscapeleft", "show"));
                // Checking in the other order must give the same selection. Tapping All turns the
                // All switch off, so from here the slideshow plays only the checked pictures.
                phone.Send("rotate portrait", "check 4", "check 2", "tap " + ApplicationStrings.All, "back");

                Assert.Equal("unchecked checked unchecked checked unchecked", CheckBoxes(phone.Send("menu " + ApplicationStrings.SelectPictures, "show")));
                phone.Send("back", "menu " + ApplicationStrings.Play);
                // Only the selected pictures appear, d.jpg first and then b.jpg.
                Assert.Equal("d.jpg", Phone.OnScreen(phone.Send("wait 4", "show")));
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("wait 12", "show")));
                // This clears the selection while All stays off. In this state the slideshow then
                // shows b.jpg and c.jpg, which were outside the old selection.
                phone.Send("hold", "menu " + ApplicationStrings.SelectPictures, "tap " + ApplicationStrings.PicClear, "back", "menu " + ApplicationStrings.Play);
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("wait 4", "show")));
                Assert.Equal("c.jpg", Phone.OnScreen(phone.Send("wait 12", "show")));
                phone.Quit();
            }
        }

        [Fact]
        public void TheTransitionsPageSetsThePlayTimeAndWhichTransitionsRun()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg", "c.jpg"))
            {
                // Tapping each transition toggle flips it. Ending with Transition1 on and
                // Transition2 off therefore means 1 started off and 2 started on.
                string page = phone.Send("menu " + ApplicationStrings.Transitions, "pick ListPickerPlay 2", "tap Transition1", "tap Transition2", "show");
                Assert.Contains("ListPicker ListPickerPlay \"" + ApplicationStrings.PlayTime + "\" picked \"2\"", page);
                Assert.Contains("ToggleSwitch Transition1 \"" + ApplicationStrings.Transition1 + "\" \"ON\" checked", page);
                Assert.Contains("ToggleSwitch Transition2 \"" + ApplicationStrings.Transition2 + "\" \"OFF\" unchecked", page);

                // With play time 2, b.jpg is on screen after wait 1 and c.jpg after wait 4 more.
                Assert.Equal("b.jpg", Phone.OnScreen(phone.Send("back", "menu " + ApplicationStrings.Play, "wait 1", "show")));
                Assert.Equal("c.jpg", Phone.OnScreen(phone.Send("wait 4", "show")));
                phone.Quit();
            }
        }

        [Fact]
        public void TheSystemPageSetsTheLanguageAndIdleModesForTheNextLaunch()
        {
            using (Phone phone = Phone.WithPictures("a.jpg"))
            {
                string page = phone.Send("menu " + ApplicationStrings.SystemSettings, "show");
                Assert.Contains("ListPicker Cultures \"" + ApplicationStrings.System + "\" picked \"Default\"", page);
                // The message has an empty caption, and its text starts with LocaleChanged's first
                // line. The new language is checked only after a relaunch.
                string picked = phone.Send("pick Cultures " + ApplicationStrings.LangRegionNameDe);
                Assert.Contains("[MessageBox] : " + ApplicationStrings.LocaleChanged.Split('\n')[0], picked);
                // Session quits at its end, so the language and both taps are read when the next
                // Session launches the app.
                phone.Session("tap ScreenLock", "tap SleepRun");

                string relaunched = phone.Session("show");

                // After the relaunch both idle detection modes are Enabled, and the main page's
                // date prints in German short date format.
                Assert.Contains("UserIdleDetectionMode=Enabled ApplicationIdleDetectionMode=Enabled", relaunched);
                Assert.Contains("TextBlock \"" + DateTime.Now.ToString("d", new CultureInfo("de-DE")) + "\"", relaunched);
            }
        }

        [Fact]
        public void EverySavedSettingIsThereAfterANewLaunch()
        {
            using (Phone phone = Phone.WithPictures("a.jpg", "b.jpg"))
            {
                // All changes are made in one run. The second Session launches again on the same
                // home, so everything it shows must come from stored settings.
                phone.Session("menu " + ApplicationStrings.Transitions, "pick ListPickerPlay 10", "tap Transition2", "tap Transition4", "back",
                    "menu " + ApplicationStrings.SelectPictures, "tap " + ApplicationStrings.All, "back",
                    "menu " + ApplicationStrings.SystemSettings, "pick Cultures " + ApplicationStrings.LangRegionNameFr, "tap ScreenLock");

                string screen = phone.Session("menu " + ApplicationStrings.Transitions, "show", "back",
                    "menu " + ApplicationStrings.SelectPictures, "show", "back", "menu " + ApplicationStrings.SystemSettings, "show");

                Assert.Contains("picked \"10\"", screen);
                Assert.Matches("Transition2 .* unchecked", screen);
                Assert.Matches("Transition4 .* checked", screen);
                Assert.Contains("CheckBox \"" + ApplicationStrings.All + "\" unchecked", screen);
                Assert.Contains("picked \"" + ApplicationStrings.LangRegionNameFr + "\"", screen);
                // ScreenLock, tapped once, reads unchecked; SleepRun, untouched in this test,
                // reads checked.
                Assert.Matches("ScreenLock .* unchecked", screen);
                Assert.Matches("SleepRun .* checked", screen);
            }
        }
    }

    /// <summary>AppSettings' own rules and the picture selection that it keeps, on the settings store that the in-process app shares.</summary>
    [Collection("In-process app")]
    public class AppSettingsTests
    {
        [Fact]
        public void AMissingKeyGivesTheDefaultAndAStoredValueIsReadBackByANewAppSettings()
        {
            Assert.NotNull(Phone.InProcessHome);
            var settings = new AppSettings();
            // GetValueOrDefault returns the supplied default for a key that was never stored, and
            // ColorSetting reads Red here.
            Assert.Equal(42, settings.GetValueOrDefault("NoSuchSetting", 42));
            Assert.Equal("Red", settings.ColorSetting);

            settings.ColorSetting = "Blue";

            // A new AppSettings reads Blue, so the setter writes through to the shared store
            // instead of keeping the value in the instance.
            Assert.Equal("Blue", new AppSettings().ColorSetting);
        }

        [Fact]
        public void ACheckedPictureIsCountedOnceAndAnUncheckedOneDropped()
        {
            Assert.NotNull(Phone.InProcessHome);
            var vm = new PhotoSlideshow.ViewModel.PicturesSettingVM();
            var box = new System.Windows.Controls.CheckBox { Tag = "counted.jpg", IsChecked = true };
            // The count is measured from before, because the selection store is shared with other
            // tests on the in-process app.
            int before = App.AppSet.SelectedPicturesSetting.Count;

            vm.CheckClickCommand.Execute(box);
            // Executing twice with the box checked adds counted.jpg only once. Unchecking it and
            // executing again removes it, which brings the count back to before.
            vm.CheckClickCommand.Execute(box);
            string twice = vm.SelPicCount;
            box.IsChecked = false;
            vm.CheckClickCommand.Execute(box);

            Assert.Equal(before + 1 + " " + ApplicationStrings.PicSelected, twice);
            Assert.Equal(before + " " + ApplicationStrings.PicSelected, vm.SelPicCount);
        }
    }
}

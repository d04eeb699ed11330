/*
 * Runs app helpers in-process on one lazily created App. The App's picture home is the shared
 * in-process phone home, which holds a.jpg. Tests touch app.Value first so that the app and its
 * root frame exist before commands, message boxes, tombstoning or navigation are used. Sharing the
 * xUnit collection makes these tests run one at a time with the other tests that use this app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using FlashCards.Helpers;
using PhotoSlideshow.Assets.Rescources;
using PhotoSlideshow.Helpers;
using PhotoSlideshow.ViewModel;
using Xunit;

namespace PhotoSlideshow.Tests
{
    /// <summary>The helpers that the app offers its callers, called in this process on one app on its main page.</summary>
    [Collection("In-process app")]
    public class HelperTests
    {
        private static readonly Lazy<App> app = new Lazy<App>(() =>
        {
            // Reading InProcessHome first points the picture library's home folder at the
            // temporary home before App is constructed.
            Assert.NotNull(Phone.InProcessHome);
            var launched = new App();
            launched.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            return launched;
        });

        private static string Current { get { return app.Value.RootFrame.CurrentSource.OriginalString; } }

        [Fact]
        public void SettingVMCommandsOpenTheirSettingsPages()
        {
            Assert.NotNull(app.Value);
            var vm = new SettingVM();
            var opened = new List<string>();

            // Each command navigates the shared root frame, and Current is read right after it, so
            // the order of this array must match the expected list.
            foreach (var command in new[] { vm.GoToDisplayCommand, vm.GoToTransitionCommand, vm.GoToSystemCommand })
            {
                command.Execute(null);
                opened.Add(Current);
            }

            Assert.Equal(new[] { "/PicturesSettings.xaml", "/TransitionSettings.xaml", "/SystemSettings.xaml" }, opened);
        }

        [Fact]
        public void LimitedTrialOpensTheStoreOnlyWhenAnsweredOk()
        {
            Assert.NotNull(app.Value);
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                App.LimitedTrial();
                string ok = printed.ToString();
                printed.GetStringBuilder().Clear();
                // Cancel must print only the message box line, with no store task after it. The
                // finally block puts Answer back to OK and restores the console for the other
                // tests.
                MessageBox.Answer = MessageBoxResult.Cancel;
                App.LimitedTrial();
                string cancel = printed.ToString();

                string box = "[MessageBox] " + ApplicationStrings.TrialVersion + ": " + ApplicationStrings.TrialText;
                Assert.StartsWith(box, ok);
                Assert.Contains("[Task] MarketplaceDetailTask ContentType=Applications", ok);
                Assert.Equal(box + Environment.NewLine, cancel);
            }
            finally
            {
                MessageBox.Answer = MessageBoxResult.OK;
                Console.SetOut(console);
            }
        }

        [Fact]
        public void TombstoningLoadGivesTheLastSavedValueOnce()
        {
            Assert.NotNull(app.Value);

            Tombstoning.Save("Current", 2);
            Tombstoning.Save("Current", 3);

            // Load returns the last value saved under the key and removes it. A second load
            // therefore gives default(int), 0, and a key that was never saved gives null for a
            // string.
            Assert.Equal(3, Tombstoning.Load<int>("Current"));
            Assert.Equal(0, Tombstoning.Load<int>("Current"));
            Assert.Null(Tombstoning.Load<string>("Never saved"));
        }

        [Fact]
        public void NavigationServiceMovesTheFrameAfterRaisingNavigating()
        {
            // Navigating is raised before the frame moves, so the handler still sees the old
            // Current. Each entry therefore pairs the target with the page being left.
            string start = Current;
            var navigation = new NavigationService();
            var seen = new List<string>();
            navigation.Navigating += (sender, e) => seen.Add(e.Uri.OriginalString + " from " + Current);

            navigation.NavigateTo("/HowTo.xaml");
            string there = Current;
            navigation.GoBack();

            Assert.Equal("/HowTo.xaml", there);
            Assert.Equal(start, Current);
            Assert.Equal(new[] { "/HowTo.xaml from " + start, start + " from /HowTo.xaml" }, seen);
        }
    }
}

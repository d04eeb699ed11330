/*
 * Hosts the slideshow page. On arrival it loads the album into the SlideShowVM that serves as the
 * DataContext of slideShow, then sizes the cube rotation, the move distance and the trial popup to
 * the current orientation; it repeats the sizing on every orientation change. The Play menu item,
 * a hold and a double tap all go through PlayPause, which toggles automatic transitions, hides the
 * ApplicationBar while playing and, in trial mode, runs a one-minute timer that opens TrialPopup.
 * Leaving the page clears the selected pictures and stops both the transitions and the timer. The
 * XnaFrameworkDispatcherService keeps the XNA dispatcher updated for the XNA media types.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using PhotoSlideshow.Assets.Rescources;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Phone.Tasks;
using PhotoSlideshow.ViewModel;

namespace PhotoSlideshow
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Menu Items
        ApplicationBarMenuItem applicationBarMenuItemPlay;
        /// <summary>
        /// Kept as a field because the clock click handler swaps its text; it starts as HideClock,
        /// and after each click it names the action the next click will take.
        /// </summary>
        ApplicationBarMenuItem applicationBarMenuItemClock;
        /// <summary>
        /// Used only while a trial-mode slideshow plays: it is started in PlayPause and stopped on
        /// pause and when leaving the page.
        /// </summary>
        DispatcherTimer trialTimer;
        #region Main page

        public MainPage()
        {
            // Ticks cannot arrive before PlayPause starts the timer, so by then
            // InitializeComponent has created the TrialPopup that the tick handler uses.
            trialTimer = new DispatcherTimer();
            trialTimer.Interval = TimeSpan.FromMinutes(1);
            trialTimer.Tick += new EventHandler(trialTimer_Tick);
            InitializeComponent();
            // Must run before StopTrans or PlayPause is called, since both write
            // applicationBarMenuItemPlay.Text and that field is only assigned here.
            BuildApplicationBar();
        }

        private void trialTimer_Tick(object sender, EventArgs e)
        {
            // The timer keeps running while the popup is open, so an open popup is left alone;
            // once the user closes it, the next tick reopens it within a minute.
            if (!TrialPopup.IsOpen)
            {
                TrialPopup.IsOpen = true;
            }
        }

        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            base.OnOrientationChanged(e);
            // These three calls re-apply every orientation-dependent size; OnNavigatedTo runs the
            // same three, so the page also starts sized for the orientation it opens in.
            ChangeCubeCenter();
            ChangeTransMoveX();
            SetTrialPopupOrienation();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Runs on every arrival, including the return from the pages opened from the menu, so
            // the album is fetched again each time.
            LoadAlbum();
            ChangeCubeCenter();
            ChangeTransMoveX();
            SetTrialPopupOrienation();
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Make sure that all old selected pictures are deleted
            (slideShow.DataContext as SlideShowVM).SelectedPictures.Clear();
            base.OnNavigatingFrom(e);
            // Stopping here keeps transitions and the trial timer from running while another page
            // is shown; on return the show is paused, with IsAuto false, the menu item reading
            // Play and the ApplicationBar shown.
            StopTrans();
            trialTimer.Stop();
        }

        private void StopTrans()
        {
            // Stop the automatic display of pictures
            SlideShowVM myVM = slideShow.DataContext as SlideShowVM;
            // StopTransition and IsAuto change together, so the next PlayPause call sees the
            // paused state and starts the show again.
            myVM.StopTransition();
            myVM.IsAuto = false;
            applicationBarMenuItemPlay.Text = ApplicationStrings.Play;
            ApplicationBar.IsVisible = true;
        }
        
        /// <summary>
        /// Loads selected pictures or all pictures in the album
        /// </summary>
        private void LoadAlbum()
        {
            SlideShowVM myVM = slideShow.DataContext as SlideShowVM;
            try
            {
                // GetAlbum fills the view model and sets NoPictures; an InvalidOperationException
                // from it is caught below and shows ZuneMsg instead.
                myVM.GetAlbum();
                if (myVM.NoPictures)
                {
                    NoPictures.Visibility = Visibility.Visible;
                    // With no pictures the ApplicationBar is hidden, so its menu pages cannot be
                    // reached from here, and PlayPause does nothing in this state.
                    ApplicationBar.IsVisible = false;
                }
            }
            catch (InvalidOperationException)
            {
                // ZuneMsg stays visible until CloseZuneMsg_Click hides it and calls LoadAlbum
                // again.
                ZuneMsg.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Change center of rotation for the transition
        /// </summary>
        public void ChangeCubeCenter()
        {
            SlideShowVM myVM = slideShow.DataContext as SlideShowVM;
            // Nothing is set while MyTransCube is null; only LandscapeLeft and LandscapeRight
            // choose 320.0, and every other Orientation value gets 240.0.
            if (myVM.MyTransCube != null)
            {
                if (this.Orientation == PageOrientation.LandscapeRight || this.Orientation == PageOrientation.LandscapeLeft)
                    myVM.MyTransCube.CenterOfRotation = 320.0;
                else
                    myVM.MyTransCube.CenterOfRotation = 240.0;
            }
        }

        /// <summary>
        /// Changes the length that a transition moves the picture out.
        /// </summary>
        public void ChangeTransMoveX()
        {
            SlideShowVM myVM = slideShow.DataContext as SlideShowVM;
            if (myVM.MyTransMove != null)
            {
                // TransX changes only while CanSlide or TransMoveActive is true; otherwise the
                // earlier TransX stays, even after an orientation change.
                if (myVM.CanSlide || myVM.TransMoveActive)
                {
                    // The landscape distance of 800 equals the width SetTrialPopupOrienation gives
                    // LocationGrid1 in landscape; portrait uses 510.
                    if (this.Orientation == PageOrientation.LandscapeRight || this.Orientation == PageOrientation.LandscapeLeft)
                        myVM.MyTransMove.TransX = 800;
                    else
                        myVM.MyTransMove.TransX = 510;
                }
            }
        }
        #endregion
        #region ApplicationBar Creation
        /// <summary>
        /// Creates and changes dynamic menu properties
        /// </summary>
        public void BuildApplicationBar()
        {
            // Set the page's ApplicationBar to a new instance of ApplicationBar
            ApplicationBar = new ApplicationBar();
            ApplicationBar.BackgroundColor = System.Windows.Media.Colors.Black;
            ApplicationBar.ForegroundColor = System.Windows.Media.Colors.Orange;

            // Make the entire ApplicationBar fully opaque
            ApplicationBar.Opacity = 1;
    
            // Create a new menu item and set the text value to the localized string from ApplicationStrings.
            applicationBarMenuItemPlay = new ApplicationBarMenuItem(ApplicationStrings.Play);
            applicationBarMenuItemPlay.Click += new EventHandler(applicationBarMenuItemPlay_Click);
            // The menu lists items in the order they are added: play, clock, pictures,
            // transitions, system settings, how-to, about.
            ApplicationBar.MenuItems.Add(applicationBarMenuItemPlay);
          
            // Create a new menu item with the localized string from ApplicationStrings.
            applicationBarMenuItemClock = new ApplicationBarMenuItem(ApplicationStrings.HideClock);
            applicationBarMenuItemClock.Click += new EventHandler(applicationBarMenuItemClock_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemClock);

            ApplicationBarMenuItem applicationBarMenuItemDisplay = new ApplicationBarMenuItem(ApplicationStrings.SelectPictures);
            applicationBarMenuItemDisplay.Click += new System.EventHandler(applicationBarMenuItemDisplay_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemDisplay);

            ApplicationBarMenuItem applicationBarMenuItemTrans = new ApplicationBarMenuItem(ApplicationStrings.Transitions);
            applicationBarMenuItemTrans.Click += new System.EventHandler(applicationBarMenuItemTransitions_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemTrans);

            ApplicationBarMenuItem applicationBarMenuItemSystem = new ApplicationBarMenuItem(ApplicationStrings.SystemSettings);
            applicationBarMenuItemSystem.Click += new System.EventHandler(applicationBarMenuItemSystem_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemSystem);

            ApplicationBarMenuItem applicationBarMenuItemHowTo = new ApplicationBarMenuItem(ApplicationStrings.HowToUseIt);
            applicationBarMenuItemHowTo.Click += new System.EventHandler(applicationBarMenuItemHowTo_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemHowTo);
            
            ApplicationBarMenuItem applicationBarMenuItemAbout = new ApplicationBarMenuItem(ApplicationStrings.About);
            applicationBarMenuItemAbout.Click += new System.EventHandler(applicationBarMenuItemAbout_Click);
            ApplicationBar.MenuItems.Add(applicationBarMenuItemAbout);
        }
        #endregion

        #region Event handlers for menu items
        /// <summary>
        /// Each navigation handler only navigates; OnNavigatingFrom then clears the selection and
        /// stops the show as the page is left.
        /// </summary>
        private void applicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            App.NavigationService.NavigateTo("/AboutPage.xaml");
        }

        private void applicationBarMenuItemHowTo_Click(object sender, EventArgs e)
        {
            App.NavigationService.NavigateTo("/HowTo.xaml");
        }
        private void applicationBarMenuItemClock_Click(object sender, EventArgs e)
        {
            // The text shows the next action: after collapsing the clock it reads ShowClock, and
            // after showing it, HideClock.
            if (Clock.Visibility == Visibility.Visible)
            {
                Clock.Visibility = Visibility.Collapsed;
                applicationBarMenuItemClock.Text = ApplicationStrings.ShowClock;
            }
            else
            {
                Clock.Visibility = Visibility.Visible;
                applicationBarMenuItemClock.Text = ApplicationStrings.HideClock;
            }
        }

        private void applicationBarMenuItemSystem_Click(object sender, EventArgs e)
        {
            App.NavigationService.NavigateTo("/SystemSettings.xaml");

        }

        private void applicationBarMenuItemTransitions_Click(object sender, EventArgs e)
        {
            App.NavigationService.NavigateTo("/TransitionSettings.xaml");
        }
        
        private void applicationBarMenuItemDisplay_Click(object sender, System.EventArgs e)
        {
            App.NavigationService.NavigateTo("/PicturesSettings.xaml");
        }
        
        private void applicationBarMenuItemSettings_Click(object sender, System.EventArgs e)
        {
            App.NavigationService.NavigateTo("/SettingPage.xaml");
        }
        
        private void applicationBarMenuItemPlay_Click(object sender, EventArgs e)
        {
            PlayPause();
        }

        private void PlayPause()
        {
            SlideShowVM myVM = slideShow.DataContext as SlideShowVM;
            // Start the transition if there are any pictures to display
            if (!myVM.NoPictures)
            {
                // IsAuto alone decides between starting and stopping, and the Play menu item, Hold
                // and DoubleTap all toggle through it.
                if (!myVM.IsAuto)
                {
                    myVM.StartTransition();
                    myVM.IsAuto = true;
                    applicationBarMenuItemPlay.Text = ApplicationStrings.Pause;
                    // With the ApplicationBar hidden while playing, Hold and DoubleTap are the
                    // only ways left on this page to pause.
                    ApplicationBar.IsVisible = false;
                    
                    // Outside trial mode the timer is never started, so no reminder appears.
                    if (App.IsTrial)
                        trialTimer.Start();
                }
                else
                {
                    // Stop the transition
                    myVM.StopTransition();
                    myVM.IsAuto = false;
                    applicationBarMenuItemPlay.Text = ApplicationStrings.Play;
                    ApplicationBar.IsVisible = true;
                    // Stopping a DispatcherTimer that is not running has no effect, so this call
                    // needs no trial check.
                    trialTimer.Stop();
                }
            }
        }
        #endregion

        #region Picture & Popup functionality
        /// <summary>
        /// Hold and DoubleTap share PlayPause, so either gesture starts a paused show or pauses a
        /// running one.
        /// </summary>
        private void GestureListener_Hold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            PlayPause();
        }

        private void GestureListener_DoubleTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            PlayPause();
        }
        
        private void CloseZuneMsg_Click(object sender, RoutedEventArgs e)
        {
            ZuneMsg.Visibility = Visibility.Collapsed;
            // Retrying shows ZuneMsg again if GetAlbum still throws InvalidOperationException.
            LoadAlbum();
        }

        private void GoToMarket_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The popup closes before the store page opens, so it is no longer showing when
                // the user comes back; any exception from Show is swallowed and leaves the popup
                // closed.
                TrialPopup.IsOpen = false;
                MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask
                {
                    ContentType = MarketplaceContentType.Applications,
                    ContentIdentifier = "00000000-0000-0000-0000-000000000000"
                };

                marketplaceDetailTask.Show();
            }
            catch (InvalidOperationException) { }
            catch (Exception) { }
        }

        private void CancelTrial_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TrialPopup.IsOpen = false;
            }
            catch (InvalidOperationException) { }
            catch (Exception) { }
        }

        /// <summary>
        /// The portrait check is a bit test: PortraitUp (5) and PortraitDown (9) both contain the
        /// Portrait bit (1), so 5 &amp; 1 == 1 chooses the portrait sizes, while the landscape
        /// values lack that bit.
        /// </summary>
        private void SetTrialPopupOrienation()
        {
            //Portrait orientation
            if ((base.Orientation & PageOrientation.Portrait) == PageOrientation.Portrait)
            {
                //Portrait
                LocPopupText1.Width = 460;
                // LocationGrid1 gets the page size for each orientation, 480 by 800 here and 800
                // by 480 below, with the text width and panel height set to match.
                LocationGrid1.Width = 480;
                LocationGrid1.Height = 800;
                LocationStackPanel1.Height = 400;
            }
            else
            {
                //Landscape
                LocPopupText1.Width = 544;
                LocationGrid1.Width = 800;
                LocationGrid1.Height = 480;
                LocationStackPanel1.Height = 355; 
            }
        }
        #endregion
    }
    #region XnaFrameworkDispatcherService
    /// <summary>
    /// By implementing IApplicationService it is started and stopped with the application, and
    /// between StartService and StopService it calls FrameworkDispatcher.Update every 500 ms; XNA
    /// types such as MediaLibrary and Picture rely on these regular updates when used from
    /// Silverlight.
    /// </summary>
    public class XnaFrameworkDispatcherService : System.Windows.IApplicationService
    {
        DispatcherTimer timer;
        public XnaFrameworkDispatcherService()
        {
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromMilliseconds(500);
            this.timer.Tick += new EventHandler(OnTimerTick);
            // One update at construction means XNA calls made before the first tick already find
            // the dispatcher updated.
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
        // Simulates component frame updates
        void OnTimerTick(object sender, EventArgs args)
        {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
        void IApplicationService.StartService(ApplicationServiceContext context)
        {
            this.timer.Start();
        }
        void IApplicationService.StopService()
        {
            this.timer.Stop();
        }
    }
    #endregion
}

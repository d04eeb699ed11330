/*
 * Runs the cross-fade slideshow on two stacked picture controls. The constructor shows the current
 * picture on ImageOne. Each tick advances the view model's Current index, loads that picture into
 * whichever control is hidden, then fades the visible control out and the loaded one in. The
 * active flag records which control is showing and flips after each swap, so DoCount must run
 * before the fade picks its pair. StartAutoSlide and StoptAutoSlide pair their Tick subscriptions
 * and reset the storyboards' key frames.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.Controls;
using PhotoSlideshow.ViewModel;
using System.Windows.Threading;
using System.Windows.Media;
using Microsoft.Phone.Shell;

namespace PhotoSlideshow.Helper
{
    public class TransFade
    {
        private PhotoSlideshow.ViewModel.SlideShowVM slideShowVM;


        private DispatcherTimer timer;

        private const int transSpeed = 3;
        /// <summary>
        /// True while ImageOne is the visible control; GoForward flips it on every swap.
        /// </summary>
        private bool active = true;

        private SlideShow slideShow;



        public TransFade(SlideShow slideShow, SlideShowVM slideShowVM)
        {

            this.slideShow = slideShow;
            this.slideShowVM = slideShowVM;
            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Visible;

            timer = new DispatcherTimer();
            // PlaySetting must parse as a number, and it is added to 7: "3" gives a 10-second
            // interval.
            timer.Interval = TimeSpan.FromSeconds(7 + Double.Parse(App.AppSet.PlaySetting));
            MediaPlayer.Queue.ToString();



            (slideShow.ImageOne.RenderTransform).SetValue(CompositeTransform.TranslateXProperty, 0.0);
            (slideShow.ImageTwo.RenderTransform).SetValue(CompositeTransform.TranslateXProperty, 0.0);
            // StartAutoSlide fades from this starting picture to the next one straight away.
            using (var _Picture = Utilities.LoadSelectedPicture(this.slideShowVM.SelectedPictures[slideShowVM.Current]))
            using (var _Image = _Picture.GetImage())
            {
                Utilities.GetSource(_Image, slideShow.ImageOne);
            }
        }

        public void StoptAutoSlide()
        {
            timer.Stop();
            // This removes the same method that StartAutoSlide adds, so restarting never stacks
            // handlers.
            timer.Tick -= new EventHandler(timer_Tick);
            slideShow.StoryboardFOne.Stop();
            slideShow.StoryboardFTwo.Stop();
            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Visible;
            // All four key frames go back to 1, which undoes the 1-to-0 values that Disapear sets
            // on the outgoing frames.
            slideShow.EasyDOne1.Value = 1;
            slideShow.EasyDOne2.Value = 1;
            slideShow.EasyDTwo1.Value = 1;
            slideShow.EasyDTwo2.Value = 1;

        }

        public void StartAutoSlide()
        {
            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Visible;
            // Clears any Z pivot left on the projections, such as the one the cube style sets, so
            // the faded images lie flat.
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);

            // The first swap happens at once instead of after the first interval.
            GoForward();

            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            GoForward();
        }

        void GoForward()
        {
            // The next picture is loaded before the swap, so the control that fades in already
            // shows it.
            DoCount();

            if (active)
            {
                Disapear(slideShow.ImageOne.ImageOne, slideShow.StoryboardFOne, slideShow.EasyDOne1, slideShow.EasyDOne2, TimeSpan.Zero);
                Appear(slideShow.ImageTwo.ImageOne, slideShow.StoryboardFTwo, slideShow.EasyDTwo1, slideShow.EasyDTwo2, TimeSpan.Zero);


                active = false;
            }
            else
            {
                Disapear(slideShow.ImageTwo.ImageOne, slideShow.StoryboardFTwo, slideShow.EasyDTwo1, slideShow.EasyDTwo2, TimeSpan.Zero);
                Appear(slideShow.ImageOne.ImageOne, slideShow.StoryboardFOne, slideShow.EasyDOne1, slideShow.EasyDOne2, TimeSpan.Zero);
                active = true;


            }
        }

        /// <summary>
        /// Sets the outgoing storyboard's key frames to run from 1 down to 0, then starts it with
        /// the given delay.
        /// </summary>
        public void Disapear(Image image, Storyboard StoryboardForward, EasingDoubleKeyFrame easyd1, EasingDoubleKeyFrame easyd2, TimeSpan timeSpan)
        {


            StoryboardForward.BeginTime = timeSpan;
            image.Visibility = System.Windows.Visibility.Visible;
            easyd1.Value = 1;
            easyd2.Value = 0;

            StoryboardForward.Begin();

        }

        /// <summary>
        /// The mirror of Disapear: the key frames run from 0 up to 1.
        /// </summary>
        public void Appear(Image image, Storyboard StoryboardForward, EasingDoubleKeyFrame easyd1, EasingDoubleKeyFrame easyd2, TimeSpan timeSpan)
        {

            StoryboardForward.BeginTime = timeSpan;
            image.Visibility = System.Windows.Visibility.Visible;
            easyd1.Value = 0;
            easyd2.Value = 1;

            StoryboardForward.Begin();

        }

        void DoCount()
        {
            // Wraps to the first picture: with TotalCount 5, Current 4 becomes 0.
            if (slideShowVM.Current < (slideShowVM.TotalCount - 1))
            {
                slideShowVM.Current++;
            }
            else
            {

                slideShowVM.Current = 0;
            }


            // active still describes the control on screen, so the picture goes to the other
            // control: ImageOne while ImageTwo is showing, and ImageTwo while ImageOne is showing.
            if (!active)
            {
                MediaPlayer.Queue.ToString();
                using (var _Picture = Utilities.LoadSelectedPicture(this.slideShowVM.SelectedPictures[slideShowVM.Current]))
                using (var _Image = _Picture.GetImage())
                {
                    Utilities.GetSource(_Image, slideShow.ImageOne);
                }
            }
            else
            {

                MediaPlayer.Queue.ToString();
                using (var _Picture = Utilities.LoadSelectedPicture(this.slideShowVM.SelectedPictures[slideShowVM.Current]))
                using (var _Image = _Picture.GetImage())
                {
                    Utilities.GetSource(_Image, slideShow.ImageTwo);
                }
            }
        }
    }
}

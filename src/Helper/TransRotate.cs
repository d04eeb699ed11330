/*
 * Alternates two image controls with swirl storyboards. Each step loads the next picture into the
 * control that is not shown, starts a disappear storyboard on the shown control at once, and
 * starts an appear storyboard on the other one second later. The active flag records which control
 * is shown and flips on every step. StartAutoSlide resets the projections, takes one step, then
 * steps on each tick of a timer set to 7 seconds plus PlaySetting. StoptAutoSlide stops all of
 * this and restores full scale.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.Controls;
using PhotoSlideshow.ViewModel;

namespace PhotoSlideshow.Helper
{
    public class TransRotate
    {
        private const int transSpeed = 3;
        private SlideShowVM slideShowVM;
        DispatcherTimer timer;
        SlideShow slideShow;
        /// <summary>
        /// True while ImageOne holds the shown picture, in which case the next picture is loaded
        /// into ImageTwo.
        /// </summary>
        bool active = true;

        public TransRotate(SlideShow slideShow, SlideShowVM slideShowVM)
        {
            this.slideShow = slideShow;
            this.slideShowVM = slideShowVM;
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Visible;
            timer = new DispatcherTimer();
            // A 7-second base plus PlaySetting seconds, so "3" gives a 10-second interval.
            timer.Interval = TimeSpan.FromSeconds(7 + double.Parse(App.AppSet.PlaySetting));
            MediaPlayer.Queue.ToString();
            slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            // Only ImageOne is filled here; ImageTwo gets its first picture on the first step.
            using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
            {
                using (var stream = picture.GetImage())
                {
                    Utilities.GetSource(stream, slideShow.ImageOne);
                }
            }
        }

        /// <summary>
        /// Leaves both images visible at scale 1. The active flag is not reset, so the next start
        /// continues from whichever control was shown last.
        /// </summary>
        public void StoptAutoSlide()
        {
            timer.Stop();
            timer.Tick -= new EventHandler(timer_Tick);
            slideShow.StoryboardSwirlDOne.Stop();
            slideShow.StoryboardSwirlDTwo.Stop();
            slideShow.StoryboardSwirlAOne.Stop();
            slideShow.StoryboardSwirlATwo.Stop();
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Visible;
            slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.ScaleXProperty, 1.0);
            slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.ScaleYProperty, 1.0);
            slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.ScaleXProperty, 1.0);
            slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.ScaleYProperty, 1.0);
            
        }

        

        /// <summary>
        /// Clears rotation and depth from both projections before the first step.
        /// </summary>
        public void StartAutoSlide()
        {
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Visible;
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.RotationYProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.RotationYProperty, 0.0);
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            GoForward();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            GoForward();
        }

        /// <summary>
        /// DoCount must run first because it reads active to choose which control gets the new
        /// picture, and active is flipped only after both storyboards start. From Current 2 with
        /// active true, picture 3 goes into ImageTwo, ImageOne swirls out at once and ImageTwo
        /// swirls in a second later.
        /// </summary>
        void GoForward()
        {
            DoCount();
            if (active)
            {
                Disapear(slideShow.ImageOne, slideShow.ImageTwo, slideShow.StoryboardSwirlDOne, TimeSpan.Zero);
                Appear(slideShow.ImageTwo, slideShow.ImageOne, slideShow.StoryboardSwirlATwo, TimeSpan.FromSeconds(1));
                active = false;
            }
            else
            {

                Disapear(slideShow.ImageTwo, slideShow.ImageOne, slideShow.StoryboardSwirlDTwo, TimeSpan.Zero);
                Appear(slideShow.ImageOne, slideShow.ImageTwo, slideShow.StoryboardSwirlAOne, TimeSpan.FromSeconds(1));
                active = true;
            }
        }

        /// <summary>
        /// Shrinks image2 to scale 0 so the newly loaded picture stays unseen until its appear
        /// storyboard runs, then starts the given storyboard after timeSpan.
        /// </summary>
        public void Disapear(MyImage image, MyImage image2, Storyboard StoryboardForward, TimeSpan timeSpan)
        {
            image2.RenderTransform.SetValue(CompositeTransform.ScaleXProperty, 0.0);
            image2.RenderTransform.SetValue(CompositeTransform.ScaleYProperty, 0.0);
            StoryboardForward.BeginTime = timeSpan;
            StoryboardForward.Begin();
        }

        /// <summary>
        /// Sets the storyboard's delay and starts it; GoForward passes one second so the new image
        /// appears after the old one begins leaving.
        /// </summary>
        public void Appear(MyImage image, MyImage image2, Storyboard StoryboardForward, TimeSpan timeSpan)
        {
            StoryboardForward.BeginTime = timeSpan;
            StoryboardForward.Begin();
        }

        /// <summary>
        /// Moves Current forward with wraparound from the last index to 0, then loads that picture
        /// into the control not shown: ImageOne when active is false, ImageTwo when it is true.
        /// With TotalCount 4 and Current 3, Current becomes 0.
        /// </summary>
        void DoCount()
        {
            if (slideShowVM.Current < slideShowVM.TotalCount - 1)
            {
                slideShowVM.Current = slideShowVM.Current + 1;
            }
            else
            {
                slideShowVM.Current = 0;
            }

            if (!active)
            {
                MediaPlayer.Queue.ToString();
                using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                {
                    using (var stream = picture.GetImage())
                    {
                        Utilities.GetSource(stream, slideShow.ImageOne);
                    }
                }
            }
            else
            {
                MediaPlayer.Queue.ToString();
                using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                {
                    using (var stream = picture.GetImage())
                    {
                        Utilities.GetSource(stream, slideShow.ImageTwo);
                    }
                }
            }
           
        }
    }
}

/*
 * Runs an automatic slideshow with two image controls: one turns out of view about its Y axis
 * while the other turns in, and the view model's Current index tracks the picture being shown or
 * preloaded. StartAutoSlide runs one transition at once and then one on each timer tick. In each
 * transition the outgoing storyboard starts immediately and the incoming one starts three seconds
 * later. When the incoming storyboard completes, DoCount advances Current and loads the next
 * picture into the image that just left. The active flag records which image is in view;
 * StoptAutoSlide detaches the handlers and resets the projections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PhotoSlideshow.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.ViewModel;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Threading;

namespace PhotoSlideshow.Helper
{
    /// <summary>
    /// Drives the two images and their storyboards through the SlideShow control, and reads and
    /// writes the shared picture index through SlideShowVM.
    /// </summary>
    public class Trans3D : NotificationObject
    {
        private const int transSpeed = 3;
        /// <summary>
        /// Calls GoForward once per interval while the slideshow runs; its Tick handler is attached
        /// in StartAutoSlide and removed in StoptAutoSlide.
        /// </summary>
        private DispatcherTimer timer;
        SlideShow slideShow;
        SlideShowVM slideShowVM;
        
        /// <summary>
        /// Only ImageOne starts visible, and it receives the picture at Current, so Current must be
        /// a valid index into SelectedPictures when this runs.
        /// </summary>
        public Trans3D(SlideShow slideShow, SlideShowVM slideShowVM)
        {
            this.slideShow = slideShow;
            this.slideShowVM = slideShowVM;
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Collapsed;
            slideShow.ImageThree.Visibility = Visibility.Collapsed;
            timer = new DispatcherTimer();
            // PlaySetting must parse as a number; a setting of "3" gives a 10 second interval
            // between transitions.
            timer.Interval = TimeSpan.FromSeconds(7+double.Parse(App.AppSet.PlaySetting));
            slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0d);
            slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0d);

            using (Picture picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
            {
                using (System.IO.Stream image = picture.GetImage())
                {
                    Utilities.GetSource(image, slideShow.ImageOne);
                }
            }
            
        }

        /// <summary>
        /// Removing the Completed handlers keeps a storyboard that was stopped mid-transition from
        /// later calling DoCount and moving Current.
        /// </summary>
        public void StoptAutoSlide()
        {
            timer.Stop();
            timer.Tick -= timer_Tick;

            slideShow.StoryboardOne.Stop();
            slideShow.StoryboardTwo.Stop();
            slideShow.StoryboardOne.Completed -= StoryboardForward_Completed;
            slideShow.StoryboardTwo.Completed -= StoryboardForward_Completed;
            

            slideShow.ImageOne.Projection.SetValue(PlaneProjection.RotationYProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.RotationYProperty, 0d);

            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0d);

            slideShow.ImageOne.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0d);

            // All three images are left visible after stopping, whereas the constructor shows only
            // ImageOne.
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Visible;
            slideShow.ImageThree.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Projections are zeroed first so both images begin flat, wherever a previous run left
        /// them.
        /// </summary>
        public void StartAutoSlide()
        {
            slideShow.ImageOne.Visibility = Visibility.Visible;
            slideShow.ImageTwo.Visibility = Visibility.Visible;
            
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0d);

            slideShow.ImageOne.Projection.SetValue(PlaneProjection.RotationYProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.RotationYProperty, 0d);

            slideShow.ImageOne.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0d);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0d);

            // The first transition runs now instead of waiting a full timer interval.
            GoForward();

            timer.Tick += timer_Tick;
            timer.Start();

        }

        private void timer_Tick(object sender, EventArgs e)
        {
            GoForward();
        }
        /// <summary>
        /// forward starts false and becomes true on the first GoForward, and nothing here resets
        /// it, so GoForward loads a picture itself only on its first call; later loads come from
        /// DoCount. active is true while ImageOne is the image in view.
        /// </summary>
        private bool forward;
        private bool active = true;

        private void GoForward()
        {
            // On the first call no picture has been preloaded yet, so the index is advanced and
            // the next picture is loaded into the image about to turn in.
            if (!forward)
            {

                // Wraps around: with TotalCount 5 and Current 4, Current becomes 0.
                if (slideShowVM.Current < slideShowVM.TotalCount - 1)
                {
                    slideShowVM.Current++;
                }
                else
                {
                    slideShowVM.Current = 0;
                }
                // When active is true ImageOne is in view, so the picture goes into ImageTwo in
                // the else branch; when it is false it goes into ImageOne.
                if (!active)
                {
                    MediaPlayer.Queue.ToString();
                    using (Picture picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                    {
                        using (System.IO.Stream image = picture.GetImage())
                        {
                            Utilities.GetSource(image, slideShow.ImageOne);
                        }
                    }
                }
                else
                {
                    MediaPlayer.Queue.ToString();
                    using (Picture picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                    {
                        using (System.IO.Stream image = picture.GetImage())
                        {
                            Utilities.GetSource(image, slideShow.ImageTwo);
                        }
                    }
                }
            }
                forward = true;
            // The image in view turns out at once and the other turns in after a three second
            // delay, then active flips so the next tick swaps the roles.
            if (active)
            {
                AnimateActiveToLeft(slideShow.ImageOne, slideShow.doubleAnimationOne, slideShow.doubleAnimationSizeOne, slideShow.StoryboardOne, slideShow.cubicEaseOne, slideShow.cubicEaseSizeOne, TimeSpan.Zero);
                AnimateLeftToActive(slideShow.ImageTwo, slideShow.doubleAnimationTwo, slideShow.doubleAnimationSizeTwo, slideShow.StoryboardTwo, slideShow.cubicEaseTwo, slideShow.cubicEaseSizeTwo, TimeSpan.FromSeconds(3));
                active = false;
            }
            else
            {
                AnimateActiveToLeft(slideShow.ImageTwo, slideShow.doubleAnimationTwo, slideShow.doubleAnimationSizeTwo, slideShow.StoryboardTwo, slideShow.cubicEaseTwo, slideShow.cubicEaseSizeTwo, TimeSpan.Zero);
                AnimateLeftToActive(slideShow.ImageOne, slideShow.doubleAnimationOne, slideShow.doubleAnimationSizeOne, slideShow.StoryboardOne, slideShow.cubicEaseOne, slideShow.cubicEaseSizeOne, TimeSpan.FromSeconds(3));
                active = true;
            }
        }

        /// <summary>
        /// Rotates the image from flat to 90 degrees and runs the second animation from 0 to -2000,
        /// both easing in, starting after timeSpan. It attaches no Completed handler, so the
        /// outgoing storyboard never triggers DoCount.
        /// </summary>
        public void AnimateActiveToLeft(MyImage image, DoubleAnimation doubleAnimationForward, DoubleAnimation doubleAnimationSize, Storyboard StoryboardForward, CubicEase cubicEaseForward, CubicEase cubicEaseSize, TimeSpan timeSpan)
        {
            StoryboardForward.BeginTime = timeSpan;
            image.Projection.SetValue(PlaneProjection.RotationYProperty, 0.0d);
            image.Visibility = System.Windows.Visibility.Visible;

            doubleAnimationForward.To = 90;
            cubicEaseForward.EasingMode = EasingMode.EaseIn;

            doubleAnimationSize.From = 0;
            doubleAnimationSize.To = -2000;
            cubicEaseSize.EasingMode = EasingMode.EaseIn;

            StoryboardForward.Begin();
        }

        /// <summary>
        /// Mirrors AnimateActiveToLeft: the image starts at -90 degrees and the second animation at
        /// -2000, and both ease out to 0.
        /// </summary>
        public void AnimateLeftToActive(MyImage image, DoubleAnimation doubleAnimationForward, DoubleAnimation doubleAnimationSize, Storyboard StoryboardForward, CubicEase cubicEaseForward, CubicEase cubicEaseSize, TimeSpan timeSpan)
        {
            StoryboardForward.BeginTime = timeSpan;
            image.Projection.SetValue(PlaneProjection.RotationYProperty, -90d);
            image.Visibility = System.Windows.Visibility.Visible;

            doubleAnimationForward.To = 0;
            cubicEaseForward.EasingMode = EasingMode.EaseOut;

            doubleAnimationSize.From = -2000;
            doubleAnimationSize.To = 0;
            cubicEaseSize.EasingMode = EasingMode.EaseOut;

            // Only the incoming storyboard subscribes, so DoCount runs once per transition.
            StoryboardForward.Completed += new EventHandler(StoryboardForward_Completed);

            StoryboardForward.Begin();
        }
        /// <summary>
        /// Detaching itself after DoCount keeps handlers from stacking, because AnimateLeftToActive
        /// attaches a new one each time this storyboard brings its image in.
        /// </summary>
        private void StoryboardForward_Completed(object sender, EventArgs e)
        {
            DoCount();
            ((Storyboard)sender).Completed -= StoryboardForward_Completed;
        }
        /// <summary>
        /// Runs once the incoming image is fully in view. By then active has already flipped, so
        /// active false means ImageTwo is showing and the next picture goes into ImageOne, the
        /// image that just turned out.
        /// </summary>
        private void DoCount()
        {
            
            
            if (forward)
            {
                if (slideShowVM.Current < slideShowVM.TotalCount - 1)
                {
                    slideShowVM.Current++;
                }
                else
                {
                    slideShowVM.Current = 0;
                }
                if (!active)
                {
                    MediaPlayer.Queue.ToString();
                    using (Picture picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                    {
                        using (System.IO.Stream image = picture.GetImage())
                        {
                            Utilities.GetSource(image, slideShow.ImageOne);
                        }
                    }
                }
                else
                {
                    MediaPlayer.Queue.ToString();
                    using (Picture picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                    {
                        using (System.IO.Stream image = picture.GetImage())
                        {
                            Utilities.GetSource(image, slideShow.ImageTwo);
                        }
                    }
                }
            }
        }

    }
}

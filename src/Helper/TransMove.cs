/*
 * Runs a horizontal sliding slideshow over three image controls of a SlideShow view, with one
 * image centred, one at +TransX and one at -TransX. The constructor lays them out that way and
 * loads the current, next and previous pictures into them. StartAutoSlide takes one step at once,
 * then another on every tick of a timer set to 2 seconds plus PlaySetting. Each step retargets and
 * starts the slide-next storyboard and passes "next" to the view's background worker. GetNext and
 * GetPrev move the view model's Current index with wraparound and refill an image with its
 * neighbour.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.Controls;
using PhotoSlideshow.ViewModel;

namespace PhotoSlideshow.Helper
{
    public class TransMove : NotificationObject
    {
        private SlideShowVM slideShowVM;
        DispatcherTimer timer;
        SlideShow slideShow;

        /// <summary>
        /// Horizontal spacing between neighbouring images: the next image starts at +800 and the
        /// previous one at -800 until TransX is set.
        /// </summary>
        private double transX = 800;
        public double TransX
        {
            get { return transX; }
            set { transX = value; RaisePropertyChanged(() => TransX); }
        }

        public TransMove(SlideShow slideShow, SlideShowVM slideShowVM)
        {
            this.slideShow = slideShow;
            this.slideShowVM = slideShowVM;
            slideShow.actimage = "ImageOne";
            slideShow.GetImages();

            // Lays the images out in a row: the active one at 0, the next one TransX to the right
            // and the previous one TransX to the left.
            slideShow.activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            slideShow.nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, TransX);
            slideShow.previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -TransX);
            slideShow.activeimg.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.nextimg.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.previmg.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.activeimg.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            slideShow.nextimg.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            slideShow.previmg.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);

            timer = new DispatcherTimer();
            // PlaySetting is parsed as extra seconds on a 2-second base, so "3" gives a 5-second
            // interval; a non-numeric setting makes double.Parse throw here.
            timer.Interval = TimeSpan.FromSeconds(2 + double.Parse(App.AppSet.PlaySetting));
            MediaPlayer.Queue.ToString();
            using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[slideShowVM.Current]))
                {
                    using (var stream = picture.GetImage())
                    {
                        Utilities.GetSource(stream, slideShow.ImageOne);
                    }
                }
            LoadNext(slideShow.nextimg);
            LoadPrev(slideShow.previmg);
            // Listens to its own TransX changes so that the images are re-spaced whenever the
            // offset is set.
            PropertyChanged += new PropertyChangedEventHandler(TransMove_PropertyChanged);
        }

        /// <summary>
        /// Re-applies TransX to all three images while keeping each on its side: a negative offset
        /// becomes -TransX, zero stays 0 and a positive one becomes TransX. For example, if TransX
        /// changes from 800 to 480, an image at 800 moves to 480 and one at -800 moves to -480.
        /// </summary>
        void TransMove_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TransX")
            {
                if ((double)slideShow.ImageOne.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) < 0)
                {
                    slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -TransX);
                }
                else if ((double)slideShow.ImageOne.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) == 0)
                {
                    slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
                }
                else
                {
                    slideShow.ImageOne.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, TransX);
                }

                if ((double)slideShow.ImageTwo.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) < 0)
                {
                    slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -TransX);
                }
                else if ((double)slideShow.ImageTwo.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) == 0)
                {
                    slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
                }
                else
                {
                    slideShow.ImageTwo.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, TransX);
                }

                if ((double)slideShow.ImageThree.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) < 0)
                {
                    slideShow.ImageThree.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -TransX);
                }
                else if ((double)slideShow.ImageThree.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) == 0)
                {
                    slideShow.ImageThree.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
                }
                else
                {
                    slideShow.ImageThree.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, TransX);
                }
            }
        }

        public void StoptAutoSlide()
        {
            slideShowVM.TransMoveActive = false;
            timer.Stop();
            timer.Tick -= new EventHandler(timer_Tick);
            slideShow.StoryboardForwardOne.Stop();
            slideShow.StoryboardForwardTwo.Stop();
            slideShow.StoryboardBackOne.Stop();
            slideShow.StoryboardBackTwo.Stop();
            slideShow.StoryboardSlidePrev.Stop();
            slideShow.StoryboardSlideNext.Stop();
            // After everything stops, the image that was next is centred at 0, the active one is
            // placed at -TransX and the previous one at TransX.
            slideShow.activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -TransX);
            slideShow.nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            slideShow.previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, TransX);
            
            PropertyChanged -= new PropertyChangedEventHandler(TransMove_PropertyChanged);
        }

        /// <summary>
        /// Advances once at once instead of waiting a full interval. Each call adds one
        /// PropertyChanged handler and one Tick handler, and StoptAutoSlide removes one of each.
        /// </summary>
        public void StartAutoSlide()
        {
            PropertyChanged += new PropertyChangedEventHandler(TransMove_PropertyChanged);
            slideShowVM.TransMoveActive = true;
            GoForward();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            GoForward();
        }
        

        /// <summary>
        /// One forward step: StoryboardSlideNext animates the active image and the next image, and
        /// the rest of the step is left to the view's background worker with the argument "next".
        /// </summary>
        public void GoForward()
        {
            slideShowVM.CanSlide = false;
            slideShow.GetImages();
            // The storyboard is stopped before its two animations are given new target names.
            slideShow.StoryboardSlideNext.Stop();
            slideShow.DblAnimSlideNext1.SetValue(Storyboard.TargetNameProperty, slideShow.activeimg.Name);
            slideShow.DblAnimSlideNext2.SetValue(Storyboard.TargetNameProperty, slideShow.nextimg.Name);
            slideShow.previmg.Visibility = Visibility.Collapsed;
            slideShow.StoryboardSlideNext.Begin();
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy from the
            // previous step.
            slideShow.bw.RunWorkerAsync("next");

        }


        /// <summary>
        /// Moves Current forward and wraps from the last index to 0, then loads the picture after
        /// the new Current. With TotalCount 5 and Current 4, Current becomes 0 and index 1 is
        /// loaded into img.
        /// </summary>
        public void GetNext(MyImage img)
        {
            if (slideShowVM.Current < slideShowVM.TotalCount - 1)
            {
                slideShowVM.Current = slideShowVM.Current + 1;
            }
            else
            {
                slideShowVM.Current = 0;
            }
            LoadNext(img);
        }

        /// <summary>
        /// Loads the picture after Current without changing Current; at the last index it wraps to
        /// 0, and with a single picture both indexes are 0.
        /// </summary>
        private void LoadNext(MyImage img)
        {
            int nextInt;
            if (slideShowVM.Current == slideShowVM.TotalCount - 1) { nextInt = 0; } else { nextInt = slideShowVM.Current + 1; }

            MediaPlayer.Queue.ToString();
            using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[nextInt]))
            {
                using (var stream = picture.GetImage())
                {
                    Utilities.GetSource(stream, img);
                }
            }
        }

        /// <summary>
        /// Moves Current back and wraps from 0 to TotalCount - 1, then loads the picture before it.
        /// With TotalCount 5 and Current 0, Current becomes 4 and index 3 is loaded.
        /// </summary>
        public void GetPrev(MyImage img)
        {
            if (slideShowVM.Current > 0)
            {
                slideShowVM.Current = slideShowVM.Current - 1;
            }
            else
            {
                slideShowVM.Current = slideShowVM.TotalCount - 1;
            }
            LoadPrev(img);
        }

        /// <summary>
        /// Mirrors LoadNext: index 0 wraps to the last picture, and Current is left unchanged.
        /// </summary>
        private void LoadPrev(MyImage img)
        {
            int prevInt;
            if (slideShowVM.Current == 0) { prevInt = slideShowVM.TotalCount - 1; } else { prevInt = slideShowVM.Current - 1; }
            MediaPlayer.Queue.ToString();
            using (var picture = Utilities.LoadSelectedPicture(slideShowVM.SelectedPictures[prevInt]))
            {
                using (var stream = picture.GetImage())
                {
                    Utilities.GetSource(stream, img);
                }
            }
        }

    }
}

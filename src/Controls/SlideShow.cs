/*
 * Lets the user swipe between photos by cycling three image elements through centre, next and
 * previous roles. A drag start picks the roles from the name in actimage and sets storyplay. Drag
 * deltas shift all three images together, and drag completion either snaps them back or plays a
 * slide storyboard and starts a background worker. The worker waits until the storyboard's
 * Completed handler clears storyplay; that handler also repositions the images and records the new
 * centre name. The worker then hands the image that has moved to the far side to the view model's
 * TransMove through GetNext or GetPrev, and Dispose unhooks these handlers and releases the
 * worker, storyboards and layout.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PhotoSlideshow.ViewModel;
using Microsoft.Phone.Controls;

namespace PhotoSlideshow.Controls
{
    public partial class SlideShow : UserControl, IDisposable
    {
        bool disposed = false;
        /// <summary>
        /// Once GetImages has run and the images are at rest, activeimg is centred, nextimg sits to
        /// the right at +TransX and previmg to the left at -TransX, matching the snap-back
        /// positions; in this file these fields are reassigned only by the constructor and
        /// GetImages.
        /// </summary>
        public MyImage activeimg;
        public MyImage previmg;
        public MyImage nextimg;
        /// <summary>
        /// Waits on a worker thread for the slide animation to finish so the load request comes
        /// afterwards; its completion event is raised back on the thread that called
        /// RunWorkerAsync.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker();
        /// <summary>
        /// Set by OnDragStarted and cleared by either storyboard's Completed handler or by Dispose;
        /// volatile because bw_DoWork polls it on the worker thread while the UI thread writes it.
        /// Drag delta and drag completion ignore input while it is false.
        /// </summary>
        public volatile bool storyplay = false;
        

        private SlideShowVM slideShowVM;

        /// <summary>
        /// Name of the element currently centred; GetImages derives all three roles from it and the
        /// Completed handlers advance it.
        /// </summary>
        public string actimage = "ImageOne";

        public SlideShow()
        {
            InitializeComponent();
            // These starting roles match what GetImages picks for ImageOne, the initial value of
            // actimage.
            activeimg = FindName("ImageOne") as MyImage;
            nextimg = FindName("ImageTwo") as MyImage;
            previmg = FindName("ImageThree") as MyImage;

            // The view model gets this control so its transitions can reach it, and it must exist
            // before any drag handler runs because they read its flags and MyTransMove.
            slideShowVM = new SlideShowVM(this);
            DataContext = slideShowVM;

            StoryboardSlideNext.Completed += new System.EventHandler(StoryboardSlideNext_Completed);
            StoryboardSlidePrev.Completed += new EventHandler(StoryboardSlidePrev_Completed);

            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs after bw_DoWork returns, so a Completed handler has already moved the images while
        /// the role fields still hold their pre-slide images unless a new drag has started. After a
        /// next slide, previmg has been moved to +TransX; after a previous slide, nextimg has been
        /// moved to -TransX. That outlying image is the one passed to TransMove.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any result other than "next" takes the previous branch.
            if (e.Result as string == "next")
            {
                slideShowVM.MyTransMove.GetNext(previmg);
            }
            else
            {
                slideShowVM.MyTransMove.GetPrev(nextimg);
            }
        }

        /// <summary>
        /// Decides what a finished drag does by comparing the total horizontal change with a sixth
        /// of the centred image's width. Example: with ActualWidth 480 the band runs from -80 to
        /// 80, so a drag of 50 snaps back, +120 slides to the previous image and -120 slides to the
        /// next.
        /// </summary>
        private void OnDragCompleted(object sender, DragCompletedGestureEventArgs e)
        {
            // OnDragStarted sets storyplay only when not in automatic mode and pictures exist, so
            // other drags end here with no effect.
            if ((activeimg != null) && (previmg != null) && (nextimg != null) && (storyplay))
            {
                if (!slideShowVM.IsAuto)
                {
                    if (((e.HorizontalChange < activeimg.ActualWidth / 6) && (e.HorizontalChange > (-activeimg.ActualWidth / 6))))
                    {
                        // Snap back to the resting layout, with the centre at 0, the previous
                        // image at -TransX and the next image at +TransX.
                        activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
                        previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -slideShowVM.MyTransMove.TransX);
                        nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, slideShowVM.MyTransMove.TransX);
                    }
                    else if (e.HorizontalChange > 0)
                    {
                        // Targets are set by name on every slide because the three elements swap
                        // roles, and Stop resets the storyboard before they change. The next image
                        // takes no part in a rightward slide, so it is hidden until
                        // StoryboardSlidePrev_Completed shows it again.
                        StoryboardSlidePrev.Stop();
                        DblAnimSlidePrev1.SetValue(Storyboard.TargetNameProperty, activeimg.Name);
                        DblAnimSlidePrev2.SetValue(Storyboard.TargetNameProperty, previmg.Name);
                        nextimg.Visibility = System.Windows.Visibility.Collapsed;
                        StoryboardSlidePrev.Begin();
                        // If a worker from an earlier slide is still waiting, no second load
                        // request is queued for this slide.
                        if (!bw.IsBusy)
                        {
                            bw.RunWorkerAsync("prev");
                        }
                    }
                    else
                    {
                        // Mirror of the rightward case: the centre and next images slide, and the
                        // previous image stays hidden until StoryboardSlideNext_Completed.
                        StoryboardSlideNext.Stop();
                        DblAnimSlideNext1.SetValue(Storyboard.TargetNameProperty, activeimg.Name);
                        DblAnimSlideNext2.SetValue(Storyboard.TargetNameProperty, nextimg.Name);
                        previmg.Visibility = System.Windows.Visibility.Collapsed;
                        StoryboardSlideNext.Begin();
                        if (!bw.IsBusy)
                        {
                            bw.RunWorkerAsync("next");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the worker thread until a Completed handler or Dispose clears storyplay, then
        /// passes the direction string through as the result for bw_RunWorkerCompleted.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            do
            {
            }
            while (storyplay);
            e.Result = e.Argument;
        }
     
        /// <summary>
        /// Adds each delta increment to the current TranslateX of all three images so they follow
        /// the finger together. Example: with the centre at 0 and the next image at 480, a delta of
        /// -30 puts them at -30 and 450.
        /// </summary>
        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            // Unlike OnDragCompleted, this also requires CanSlide, which StartTransition clears
            // while automatic transitions run.
            if ((!slideShowVM.IsAuto) && (slideShowVM.CanSlide))
            {
                if ((activeimg != null) && (previmg != null) && (nextimg != null) && (storyplay))
                {
                    activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, (double)activeimg.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) + e.HorizontalChange);

                    nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, (double)nextimg.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) + e.HorizontalChange);

                    previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, (double)previmg.RenderTransform.GetValue(CompositeTransform.TranslateXProperty) + e.HorizontalChange);
                }
            }
        }

        /// <summary>
        /// The role fields are fixed from actimage before storyplay is set, so the delta and
        /// completion handlers act on the current centre.
        /// </summary>
        private void OnDragStarted(object sender, DragStartedGestureEventArgs e)
        {
            if ((!slideShowVM.IsAuto) && (!slideShowVM.NoPictures))
            {
                GetImages();
                storyplay = true;
            }
        }
        /// <summary>
        /// Rotates roles around the cycle ImageOne, ImageTwo, ImageThree and back to ImageOne: next
        /// is the element after the centre and previous is the one before it. Any actimage value
        /// other than the first two names makes ImageThree the centre.
        /// </summary>
        public void GetImages()
        {
            if (actimage == "ImageOne")
            {
                activeimg = FindName("ImageOne") as MyImage;
                nextimg = FindName("ImageTwo") as MyImage;
                previmg = FindName("ImageThree") as MyImage;
            }
            else if (actimage == "ImageTwo")
            {
                activeimg = FindName("ImageTwo") as MyImage;
                nextimg = FindName("ImageThree") as MyImage;
                previmg = FindName("ImageOne") as MyImage;
            }
            else
            {
                activeimg = FindName("ImageThree") as MyImage;
                nextimg = FindName("ImageOne") as MyImage;
                previmg = FindName("ImageTwo") as MyImage;
            }
        }

        /// <summary>
        /// After a rightward slide the old previous image is centred, the old centre moves to
        /// +TransX, and the old next image wraps to -TransX and is shown again. The new centre's
        /// name is recorded for the next GetImages, and clearing storyplay releases the waiting
        /// worker.
        /// </summary>
        private void StoryboardSlidePrev_Completed(object sender, EventArgs e)
        {
            activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, slideShowVM.MyTransMove.TransX);
            previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -slideShowVM.MyTransMove.TransX);
            nextimg.Visibility = System.Windows.Visibility.Visible;
            actimage = previmg.Name;
            storyplay = false;
        }

        /// <summary>
        /// Mirror of the previous case: the old next image is centred, the old centre moves to
        /// -TransX, and the old previous image wraps to +TransX and is shown again.
        /// </summary>
        private void StoryboardSlideNext_Completed(object sender, System.EventArgs e)
        {
            activeimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, -slideShowVM.MyTransMove.TransX);
            previmg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, slideShowVM.MyTransMove.TransX);
            nextimg.RenderTransform.SetValue(CompositeTransform.TranslateXProperty, 0.0);
            previmg.Visibility = System.Windows.Visibility.Visible;
            actimage = nextimg.Name;
            storyplay = false;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Removing handlers with new delegate
        /// instances works because delegates compare equal by target and method.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Stopping the storyboards below raises no Completed, so the waiting worker is released here.
                    storyplay = false;
                    // Dispose Background Worker
                    if (bw != null)
                    {
                        bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                        bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                        bw = null;
                    }
                    // Dispose StoryboardSlideNext events
                    if (StoryboardSlideNext != null)
                    {
                        StoryboardSlideNext.Stop();
                        StoryboardSlideNext.Completed -= new EventHandler(StoryboardSlideNext_Completed);
                        StoryboardSlideNext = null;
                    }
                    // Dispose StoryboardSlidePrev events
                    if (StoryboardSlidePrev != null)
                    {
                        StoryboardSlidePrev.Stop();
                        StoryboardSlidePrev.Completed -= new EventHandler(StoryboardSlidePrev_Completed);
                        StoryboardSlidePrev = null;
                    }

                    // Dispose LayoutRoot
                    LayoutRoot.Children.Clear();
                    // Clearing the children and the data contexts drops this control's references
                    // to the images and the view model.
                    LayoutRoot.DataContext = null;
                    LayoutRoot = null;

                    DataContext = null;
                }

                disposed = true;
            }
        }
        #endregion
    }
}

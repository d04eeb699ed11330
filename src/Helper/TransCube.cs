/*
 * Runs the rotating-cube slideshow on two picture controls. Their plane projections share a Z
 * pivot behind them, so they turn like two faces of a cube. Each tick swings the visible face out
 * to 90 degrees while the hidden face turns in from -90. When the incoming storyboard completes,
 * DoCount advances Current and preloads the next picture onto the face that just left. forward
 * makes GoForward load only on the first swap, and active tracks which face is showing.
 * CenterOfRotation follows the page orientation and reaches both projections through
 * PropertyChanged while the show runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.Controls;
using Microsoft.Phone.Controls;
using PhotoSlideshow.ViewModel;
using Microsoft.Practices.Prism.ViewModel;

namespace PhotoSlideshow.Helper
{
    public class TransCube : NotificationObject
    {

        /// <summary>
        /// Setting this raises PropertyChanged, and between StartAutoSlide and StoptAutoSlide the
        /// handler copies its negated value onto both projections.
        /// </summary>
        public double CenterOfRotation
        {
            get { return centerOfRotation; }
            set { centerOfRotation = value; RaisePropertyChanged(() => CenterOfRotation); }
        }

        /// <summary>
        /// The depth at which the incoming face starts. It raises no change notification, so a new
        /// value takes effect only from the next swap.
        /// </summary>
        public double Offset
        {

            get { return offset; }
            set { offset = value; }
        }

        #region Private-Variable---

        /// <summary>
        /// Every rotation and depth animation lasts 2 s, and begin times of 0, 2 and 4 s chain them
        /// into three steps.
        /// </summary>
        private Duration durationRotation = new Duration(TimeSpan.FromSeconds(2));
        private DispatcherTimer timer;

        private SlideShow slideShow;
        private SlideShowVM slideShowVM;

        /// <summary>
        /// False until the first GoForward, then true for good, which leaves all later preloading
        /// to DoCount.
        /// </summary>
        private bool forward;
        /// <summary>
        /// True while ImageOne is the visible face.
        /// </summary>
        private bool active = true;



        private double offset = 300.0;
        /// <summary>
        /// The pivot depth, always used negated; ChangeCubeCenter replaces it with 320 or 240.
        /// </summary>
        private double centerOfRotation = 320.0;
        #endregion

        #region public-Method---

        public TransCube(SlideShow slideShow, SlideShowVM slideShowVM)
        {
  
            this.slideShow = slideShow;
            this.slideShowVM = slideShowVM;
            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            // ImageThree stays collapsed for the whole cube show and is made visible again only by
            // StoptAutoSlide.
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Collapsed;
            slideShow.ImageThree.Visibility = System.Windows.Visibility.Collapsed;
            timer = new DispatcherTimer();
            // PlaySetting must parse as a number: "3" gives a 10-second tick.
            timer.Interval = TimeSpan.FromSeconds(7 + Double.Parse(App.AppSet.PlaySetting));

            (slideShow.ImageOne.RenderTransform).SetValue(CompositeTransform.TranslateXProperty, 0.0);
            (slideShow.ImageTwo.RenderTransform).SetValue(CompositeTransform.TranslateXProperty, 0.0);



            using (var _Picture = Utilities.LoadSelectedPicture(this.slideShowVM.SelectedPictures[slideShowVM.Current]))
            using (var _Image = _Picture.GetImage())
            {
                Utilities.GetSource(_Image, slideShow.ImageOne);
            }

        }

        /// <summary>
        /// Negation puts the pivot behind the faces: 240 becomes -240, so each face turns about a
        /// point 240 units back.
        /// </summary>
        private void TransCube_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CenterOfRotation")
            {
                this.slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation * (-1));
                this.slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation * (-1));

            }
        }


        public void StoptAutoSlide()
        {
            timer.Stop();
            // This removes the same method that StartAutoSlide adds, so repeated starts and stops
            // leave a single handler.
            timer.Tick -= new EventHandler(timer_Tick);
            slideShow.StoryboardCOne.Stop();
            slideShow.StoryboardCTwo.Stop();
            // Stop raises no Completed, so a swap cut short leaves its handler to remove here.
            slideShow.StoryboardCOne.Completed -= new EventHandler(StoryboardForward_Completed);
            slideShow.StoryboardCTwo.Completed -= new EventHandler(StoryboardForward_Completed);
            // Zeroing rotation, pivot and depth lays both faces flat again for whichever
            // transition style runs next.
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.RotationYProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.RotationYProperty, 0.0);
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, 0.0);
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageThree.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageOne.StoryboardVisible.Stop();
            slideShow.ImageTwo.StoryboardVisible.Stop();
            slideShow.ImageOne.StoryboardHide2.Stop();
            slideShow.ImageTwo.StoryboardHide2.Stop();
            slideShow.ImageOne.BorderThick.BorderThickness = new Thickness(0);
            slideShow.ImageTwo.BorderThick.BorderThickness = new Thickness(0);
            // Unsubscribing keeps later CenterOfRotation changes from reaching the projections
            // while another style runs.
            PropertyChanged -=new System.ComponentModel.PropertyChangedEventHandler(TransCube_PropertyChanged);

        }





        public void StartAutoSlide()
        {


            slideShow.ImageOne.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageTwo.Visibility = System.Windows.Visibility.Visible;
            slideShow.ImageThree.Visibility = System.Windows.Visibility.Collapsed;

            // Applies the current pivot before the first swap, which begins just below.
            slideShow.ImageOne.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation*(-1));
            slideShow.ImageTwo.Projection.SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation*(-1));



            GoForward();





            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            // Subscribing before ChangeCubeCenter lets the orientation-based pivot reach the
            // projections through the handler.
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(TransCube_PropertyChanged);

            ChangeCubeCenter();




        }

        void timer_Tick(object sender, EventArgs e)
        {

            GoForward();
        }

        public void GoForward()
        {


            // Only the first swap loads a picture here; after that, DoCount has already preloaded
            // the hidden face when the previous storyboard completed.
            if (!forward)
            {
                if (slideShowVM.Current < (slideShowVM.TotalCount - 1))
                {
                    slideShowVM.Current++;
                }
                else
                {

                    slideShowVM.Current = 0;
                }


                // The picture is loaded onto the face not on screen: ImageTwo while ImageOne is
                // active.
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




            forward = true;

            // Trace from active true: ImageOne turns out, ImageTwo turns in, and active becomes
            // false. On completion, DoCount loads the next picture onto ImageOne.
            if (active)
            {
                AnimateActiveToLeft(slideShow.ImageOne, slideShow.ImageTwo, slideShow.doubleAnimationCOne, slideShow.doubleAnimationSizeCOne, slideShow.StoryboardCOne, TimeSpan.Zero);
                AnimateLeftToActive(slideShow.ImageTwo, slideShow.ImageOne, slideShow.doubleAnimationCTwo, slideShow.doubleAnimationSizeCTwo, slideShow.StoryboardCTwo, TimeSpan.Zero);
                

                active = false;





            }
            else
            {
                AnimateActiveToLeft(slideShow.ImageTwo, slideShow.ImageOne, slideShow.doubleAnimationCTwo, slideShow.doubleAnimationSizeCTwo, slideShow.StoryboardCTwo, TimeSpan.Zero);
                AnimateLeftToActive(slideShow.ImageOne, slideShow.ImageTwo, slideShow.doubleAnimationCOne, slideShow.doubleAnimationSizeCOne, slideShow.StoryboardCOne, TimeSpan.Zero);
               active = true;


            }




        }

        public void AnimateActiveToLeft(MyImage image, MyImage image2, DoubleAnimation doubleAnimationForward, DoubleAnimation doubleAnimationSize, Storyboard StoryboardForward, TimeSpan timeSpan)
        {
            StoryboardForward.BeginTime = timeSpan;
            (image.Projection).SetValue(PlaneProjection.GlobalOffsetZProperty, 0.0);
            (image.Projection).SetValue(PlaneProjection.RotationYProperty, 0.0);
            (image.Projection).SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation*(-1));
            image.Visibility = System.Windows.Visibility.Visible;
            // The outgoing face's timeline: the size animation runs from 0 to -300 during 0–2 s,
            // then the rotation animation runs to 90 during 2–4 s.
            doubleAnimationForward.To = 90;
            doubleAnimationForward.BeginTime = TimeSpan.FromSeconds(2);
            doubleAnimationForward.Duration = durationRotation;
            doubleAnimationSize.BeginTime = TimeSpan.FromSeconds(0);
            doubleAnimationSize.From = 0;
            doubleAnimationSize.To = -300;
            doubleAnimationSize.Duration = durationRotation;
            image.StoryboardVisible.Begin();
            image2.StoryboardVisible.Begin();
            StoryboardForward.Begin();

        }

        public void AnimateLeftToActive(MyImage image, MyImage image2, DoubleAnimation doubleAnimationForward, DoubleAnimation doubleAnimationSize, Storyboard StoryboardForward, TimeSpan timeSpan)
        {
            StoryboardForward.BeginTime = timeSpan;
            (image.Projection).SetValue(PlaneProjection.GlobalOffsetZProperty, (-1) * offset);
            (image.Projection).SetValue(PlaneProjection.RotationYProperty, -90.0);
            (image.Projection).SetValue(PlaneProjection.CenterOfRotationZProperty, CenterOfRotation * (-1));
            image.Visibility = System.Windows.Visibility.Visible;
            // The incoming face starts at rotation -90 and depth -Offset. Its rotation runs to 0
            // during 2–4 s, then its size animation runs from -300 to 0 during 4–6 s, so it ends
            // at the 0 value the outgoing face began with.
            doubleAnimationForward.To = 0;
            doubleAnimationForward.BeginTime = TimeSpan.FromSeconds(2);
            doubleAnimationForward.Duration = durationRotation;
            doubleAnimationSize.BeginTime = TimeSpan.FromSeconds(4);
            doubleAnimationSize.From = -300;
            doubleAnimationSize.To = 0;
            doubleAnimationSize.Duration = durationRotation;
            // This subscribes on every call, but the handler removes itself when it fires, and
            // StoptAutoSlide removes it from a swap that was stopped, so each completion triggers
            // exactly one DoCount.
            StoryboardForward.Completed += new EventHandler(StoryboardForward_Completed);
            image.StoryboardHide2.Begin();
            image2.StoryboardVisible.Begin();
            StoryboardForward.Begin();


        }

        /// <summary>
        /// The storyboard takes 6 s and the tick interval is at least 7 s when PlaySetting is not
        /// negative, so the hidden face is loaded before the next tick.
        /// </summary>
        void StoryboardForward_Completed(object sender, EventArgs e)
        {

            DoCount();

            (sender as Storyboard).Completed -= new EventHandler(StoryboardForward_Completed);
        }



        /// <summary>
        /// GoForward has already flipped active, so !active means ImageTwo is showing and ImageOne
        /// receives the next picture.
        /// </summary>
        private void DoCount()
        {
            if (forward)
            {
                // With TotalCount 5, Current 4 wraps to 0.
                if (slideShowVM.Current < (slideShowVM.TotalCount - 1))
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

        /// <summary>
        /// Landscape uses a pivot of 320 and portrait 240, and setting the property pushes the
        /// value through the handler. The control must sit in a Grid placed directly on the page,
        /// or the casts yield null and reading Orientation throws.
        /// </summary>
        private void ChangeCubeCenter()
        {
            PhoneApplicationPage phoneApp = (slideShow.Parent as Grid).Parent as PhoneApplicationPage;

            if (phoneApp.Orientation == PageOrientation.LandscapeLeft || phoneApp.Orientation == PageOrientation.LandscapeRight)
            {
                CenterOfRotation = 320;
                return;

            }
            CenterOfRotation = 240;
        }

        #endregion
    }
}

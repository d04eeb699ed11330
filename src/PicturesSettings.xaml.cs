/*
 * Page code-behind that loads the device picture library with a BackgroundWorker, passes the
 * resulting collection to the PicturesSettingVM held in LayoutRoot.DataContext, and keeps that
 * view model's "selected" count text in step with App.AppSet.SelectedPicturesSetting. The
 * constructor wires the worker and the Loaded handler. Loaded starts the worker, and its
 * completion hands the pictures to the view model and hides the progress bar. The reset button
 * unchecks every CheckBox in the list and clears the stored selection. Leaving the page disposes
 * the pictures, the library and the view model, and detaches every handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Media;
using System.ComponentModel;
using PhotoSlideshow.ViewModel;
using Microsoft.Practices.Prism.Commands;
using PhotoSlideshow.Assets.Rescources;
using Microsoft.Practices.Prism.ViewModel;

namespace PhotoSlideshow
{
    public partial class PicturesSettings : PhoneApplicationPage
    {
        /// <summary>
        /// The worker's handlers are attached in the constructor and removed in OnNavigatedFrom,
        /// after which this field is null.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();
        MediaLibrary library;
        PictureCollection myPictures;
        public PictureCollection MyPictures
        {
            get
            {
                return myPictures;
            }
            set
            {
                myPictures = value;
            }
        }


        public PicturesSettings()
        {
            InitializeComponent();

            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);


            Loaded += new RoutedEventHandler(PicturesSettings_Loaded);
        }



        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // The completion handler's work is posted to the UI dispatcher because it touches
            // LayoutRoot and the progress bar.
            this.Dispatcher.BeginInvoke(delegate()
            {

                PicturesSettingVM mainVM = LayoutRoot.DataContext as PicturesSettingVM;

                // The setter on the view model raises a property-change notification for
                // MyPictures.
                mainVM.MyPictures = this.MyPictures;

                LoadProgressBar.Visibility = Visibility.Collapsed;

            });

        }


        void bw_DoWork(object sender, DoWorkEventArgs e)
        {

            // Although it is started from DoWork, the MediaLibrary access runs on the UI thread
            // through the dispatcher.
            this.Dispatcher.BeginInvoke(delegate()
            {
                // The using block disposes the library once the Pictures collection has been taken
                // from it.
                using (library = new MediaLibrary())
                {
                    MediaPlayer.Queue.ToString();
                    MyPictures = library.Pictures;
                }
            });

        }



        void PicturesSettings_Loaded(object sender, RoutedEventArgs e)
        {

           ((PicturesSettingVM)LayoutRoot.DataContext).SelPicCount = App.AppSet.SelectedPicturesSetting.Count.ToString()+" "+ApplicationStrings.PicSelected;

           // This guard keeps a repeated Loaded event from starting the worker while it is still
           // running, because RunWorkerAsync on a busy worker throws.
           if (!bw.IsBusy)
           {

               bw.RunWorkerAsync();
           }


        }



        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {

            // PageOrientation is a flags enum, so this bit test is true for every portrait
            // variant.
            if ((this.Orientation & PageOrientation.Portrait) == PageOrientation.Portrait)
            {
                // In portrait the controls sit side by side with a bottom border. The landscape
                // branch stacks them vertically with a right border and a narrower width.
                stackControls.Orientation = System.Windows.Controls.Orientation.Horizontal;
                chkBorder.BorderThickness = new Thickness(0, 0, 0, 1);
                chkBorder.Width = 350;
                stackSubControls.Margin = new Thickness(0, 0, 0, 0);
                ListBoxPics.Margin = new Thickness(0, 66, 0, 0);

            }

            else
            {
                stackControls.Orientation = System.Windows.Controls.Orientation.Vertical;
                chkBorder.BorderThickness = new Thickness(0, 0, 1, 0);
                chkBorder.Width = 158;
                stackSubControls.Margin = new Thickness(50, 0, 0, 0);
                ListBoxPics.Margin = new Thickness(0, 5, 0, 0);

            }

        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The boxes are unchecked before the stored set is cleared. The count text below is
            // rebuilt from the now-empty set and shows 0.
            SearchVisualTree(ListBoxPics);
            PicturesSettingVM mainVM = LayoutRoot.DataContext as PicturesSettingVM;

            App.AppSet.SelectedPicturesSetting.Clear();

            mainVM.SelPicCount = App.AppSet.SelectedPicturesSetting.Count.ToString() + " " + ApplicationStrings.PicSelected;
        }

        void SearchVisualTree(DependencyObject targetElement)
        {
            // A leaf element ends the recursion.
            if (VisualTreeHelper.GetChildrenCount(targetElement) == 0)
                return;

            int count = VisualTreeHelper.GetChildrenCount(targetElement);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(targetElement, i);
                // The walk does not descend into a CheckBox. Only elements currently present in
                // the visual tree are reached.
                if (child is CheckBox)
                {
                   

                    CheckBox chkBox = ((CheckBox)child);

                    if (chkBox.IsChecked.Value)
                    {
                        chkBox.IsChecked = false;
                    }
                    
                }
                else
                {
                    SearchVisualTree(child);
                }
            }
        }

        /// <summary>
        /// Releases everything the page created. Loaded is unsubscribed here, so a later Loaded
        /// event never reaches the now-null worker.
        /// </summary>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (MyPictures != null)
            {
                MyPictures.Dispose();
                MyPictures = null;
            }

            if(bw!=null)
            {


                   bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                   bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                   bw = null;
            }

            if (library!=null)
            {
                library.Dispose();
                library = null;
            }

            if (LayoutRoot.DataContext != null)
            {
                ((PicturesSettingVM)LayoutRoot.DataContext).Dispose();
            }

            LayoutRoot.DataContext = null;
            Loaded -= new RoutedEventHandler(PicturesSettings_Loaded);

            Resources.Clear();
            DataContext = null;
            base.OnNavigatedFrom(e);
        }
    }
}

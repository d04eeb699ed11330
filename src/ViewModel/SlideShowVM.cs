/*
 * Holds the slideshow's shared state and drives its transitions. GetAlbum reads picture names from
 * the device media library, filtered by the app settings, and either flags that there are none or
 * creates the TransMove that manual swipes in the SlideShow control use. StartTransition blocks
 * manual sliding and starts each transition the settings enable. StopTransition re-enables
 * sliding, stops those transitions and asks the hosting page to reset its layout, while the
 * control's drag handlers read IsAuto, CanSlide and NoPictures from here.
 */
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Marketplace;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using PhotoSlideshow.Controls;
using PhotoSlideshow.Helper;

namespace PhotoSlideshow.ViewModel
{
    public class SlideShowVM : NotificationObject
    {
        private bool transMoveActive = false;
        private bool noPictures = false;
        private bool isAuto = false;
        private bool canSlide = true;
        private int current = 1;
        private MediaLibrary library;
        private SlideShow slideShow;
        /// <summary>
        /// Picture names chosen by GetAlbum; totalCount holds their count.
        /// </summary>
        private List<string> selectedPictures;
        private int totalCount;
        private Trans3D myTrans3D;
        private TransFade myTransFade;
        private TransCube myTransCube;
        private TransMove myTransMove;
        private TransRotate myTransRotate;

        public ICommand StopStartCommand { get; private set; }
        public ICommand CloseZuneMsgCommand { get; private set; }

        /// <summary>
        /// Set by GetAlbum when the library yields no pictures, which makes SlideShow.OnDragStarted
        /// ignore drags; GetAlbum only ever sets it to true.
        /// </summary>
        public bool NoPictures
        {
            get { return noPictures; }
            set { noPictures = value; }
        }
        public bool TransMoveActive
        {
            get { return transMoveActive; }
            set { transMoveActive = value; }
        }
        /// <summary>
        /// While true, the SlideShow drag handlers ignore manual swipes.
        /// </summary>
        public bool IsAuto
        {
            get { return isAuto; }
            set { isAuto = value; }
        }
        /// <summary>
        /// Cleared by StartTransition and restored by StopTransition; OnDragDelta moves images only
        /// while it is true.
        /// </summary>
        public bool CanSlide
        {
            get { return canSlide; }
            set { canSlide = value; }
        }
        public List<string> SelectedPictures
        {
            get { return selectedPictures; }
            set { selectedPictures = value; }
        }
        public int Current
        {
            get { return current; }
            set { current = value; }
        }
        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; }
        }
        public Trans3D MyTrans3D
        {
            get { return myTrans3D; }
            set { myTrans3D = value; }
        }
        public TransFade MyTransFade
        {
            get { return myTransFade; }
            set { myTransFade = value; }
        }
        public TransCube MyTransCube
        {
            get { return myTransCube; }
            set { myTransCube = value; }
        }
        public TransMove MyTransMove
        {
            get { return myTransMove; }
            set { myTransMove = value; }
        }
        public TransRotate MyTransRotate
        {
            get { return myTransRotate; }
            set { myTransRotate = value; }
        }

        /// <summary>
        /// Only the close command is created here; the transitions are created later by GetAlbum
        /// and StartTransition.
        /// </summary>
        public SlideShowVM(SlideShow slideShow)
        {
            this.slideShow = slideShow;
            CloseZuneMsgCommand = new DelegateCommand<Object>(OnCloseZuneMsg);
        }

        /// <summary>
        /// Expects the Grid to hide as the command parameter.
        /// </summary>
        private void OnCloseZuneMsg(Object obj)
        {
            (obj as Grid).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Assumes GetAlbum has already created MyTransMove, whose auto-slide is stopped first.
        /// Each transition whose setting is on is then started, and the 3D, cube, fade and rotate
        /// transitions get a fresh instance on every call. If several settings are on, all of those
        /// transitions start.
        /// </summary>
        public void StartTransition()
        {
            CanSlide = false;
            MyTransMove.StoptAutoSlide();
            if (App.AppSet.SlideTransSetting)
            {
                MyTransMove.StartAutoSlide();
            }
            if (App.AppSet.D3TransSetting)
            {
                MyTrans3D = new Trans3D(slideShow, this);
                MyTrans3D.StartAutoSlide(); 
            } 
            //Cube Transition
            if (App.AppSet.CubeTransSetting)
            {
                MyTransCube = new TransCube(slideShow, this);
                MyTransCube.StartAutoSlide();  
            } 
            //Fade Transition
            if (App.AppSet.FadeTransSetting)
            {
                MyTransFade = new TransFade(slideShow, this);
                MyTransFade.StartAutoSlide();
            }
            //Rotate Transition
            if (App.AppSet.RotateTransSetting)
            {
                MyTransRotate = new TransRotate(slideShow, this);
                MyTransRotate.StartAutoSlide();
            }
        }

        /// <summary>
        /// Reaches the hosting page through the visual parents, so this control's parent must be a
        /// Grid whose parent is a MainPage. Any exception from these steps, including that chain
        /// not matching, is swallowed and the remaining stops are skipped.
        /// </summary>
        public void StopTransition()
        {
            CanSlide = true;
            try
            {
                MyTransMove.StoptAutoSlide();
                Grid layoutRoot = slideShow.Parent as Grid;
                MainPage main = layoutRoot.Parent as MainPage;
                main.ChangeCubeCenter();
                main.ChangeTransMoveX();

                //Sliding Transition
                if (App.AppSet.SlideTransSetting)
                {
                    // The null checks cover transitions that StartTransition never created because
                    // their setting was off.
                    if (MyTransMove != null) { MyTransMove.StoptAutoSlide(); }
                }
                //3dTransition
                if (App.AppSet.D3TransSetting)
                {
                    if (MyTrans3D != null) { MyTrans3D.StoptAutoSlide(); }
                }
                //Cube Transition
                if (App.AppSet.CubeTransSetting)
                {
                    if (MyTransCube != null) { MyTransCube.StoptAutoSlide(); }
                }
                //Fade Transition
                if (App.AppSet.FadeTransSetting)
                {
                    if (MyTransFade != null) { MyTransFade.StoptAutoSlide(); }
                }
                //Rotate Transition
                if (App.AppSet.RotateTransSetting)
                {
                    if (MyTransRotate != null) { MyTransRotate.StoptAutoSlide(); }
                }
            }
            catch(Exception)
            {}
        }

        /// <summary>
        /// Rebuilds the picture list on every call and resets Current to 0. With AllPicturesSetting
        /// every library picture's name is taken; otherwise only names in SelectedPicturesSetting
        /// are kept, falling back to all pictures when none match. Example: three library pictures
        /// and a saved selection naming one absent picture give an empty filter, so all three are
        /// used.
        /// </summary>
        public void GetAlbum()
        {
            Current = 0;
            library = new MediaLibrary();
            // The library and its picture collection are disposed once the names are copied into
            // the list, so only the strings are kept.
            using (MediaLibrary mediaLibrary = library)
            using (PictureCollection pictures = library.Pictures)
            {
                MediaPlayer.Queue.ToString();
                
                if (App.AppSet.AllPicturesSetting)
                {
                    selectedPictures = pictures.Select(s => s.Name)
                                                .ToList();
                    totalCount = selectedPictures.Count;
                }
                else
                {
                    selectedPictures = pictures.Where(a => App.AppSet.SelectedPicturesSetting.Contains(a.Name))   
                                            .Select(s => s.Name)
                                            .ToList();
                    if (selectedPictures.Count == 0)
                    {
                        selectedPictures = pictures.Select(s => s.Name).ToList();
                    }
                    totalCount = selectedPictures.Count;
                }

            }
            // With zero pictures no TransMove is created, so MyTransMove keeps its earlier value,
            // which is null on the first call.
            if (totalCount == 0)
            {
                NoPictures = true;
            }
            else
            {
                //Sliding Transition
                MyTransMove = new TransMove(slideShow, this);
            }
        }
    }
}

/*
 * View model for the picture-selection page. It holds the picture collection and the "N selected"
 * text, and raises change notifications for both. CheckClickCommand receives the clicked CheckBox,
 * adds or removes its Tag string in App.AppSet.SelectedPicturesSetting, and then rebuilds the
 * count text. Dispose releases the picture collection once.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Controls;
using PhotoSlideshow.Assets.Rescources;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xna.Framework.Media;

namespace PhotoSlideshow.ViewModel
{
    public class PicturesSettingVM : NotificationObject,IDisposable
    {
        #region DisposableCode

        /// <summary>
        /// The flag makes every Dispose call after the first do nothing.
        /// </summary>
        private Boolean disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                // The collection is only released when Dispose is called directly, as the public
                // Dispose always does.
                if (disposing)
                {

                    if (MyPictures != null)
                    {
                        MyPictures.Dispose();
                        MyPictures = null;
                    }
                }

                disposed = true;
            }
        }
        #endregion

        #region Comands


        public ICommand CheckClickCommand { get; private set; }
        public ICommand ResetClickCommand { get; private set; }
        #endregion

        private String selPicCount;

        public string SelPicCount
        {
            get { return selPicCount; }
            set
            {
                selPicCount = value;
                RaisePropertyChanged(() => SelPicCount);
            }
        }


        private PictureCollection myPictures;

        public PictureCollection MyPictures
        {
            get { return myPictures; }
            set
            {
                myPictures = value;
                RaisePropertyChanged(() => MyPictures);
            }
        }

       

        public PicturesSettingVM()
        {
           
            CheckClickCommand = new DelegateCommand<object>(OnCheckClick);

        }





        /// <summary>
        /// The command parameter must be a CheckBox with a non-null Tag. Otherwise the cast yields
        /// null and the Tag access throws.
        /// </summary>
        void OnCheckClick(object obj)
        {
            CheckBox checkBox = obj as CheckBox;

            String TagName = checkBox.Tag.ToString();

            if (checkBox.IsChecked.Value)
            {
                // The containment check keeps the same tag from being stored twice. A box that is
                // checked again therefore leaves the count unchanged.
                if (!App.AppSet.SelectedPicturesSetting.Contains(TagName))
                {

                    App.AppSet.SelectedPicturesSetting.Add(TagName);
                }
                  
            }
            else
            {
                App.AppSet.SelectedPicturesSetting.Remove(TagName);
            }

            SelPicCount = App.AppSet.SelectedPicturesSetting.Count.ToString() + " " + ApplicationStrings.PicSelected;
        }
    }
}

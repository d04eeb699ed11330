/*
 * Exposes localized strings to XAML bindings through one ApplicationStrings object held in a
 * static field, so every wrapper instance returns the same object. Setting the property stores
 * nothing; it only raises PropertyChanged for ApplicationStrings, which makes bindings read the
 * getter again.
 */
using System.ComponentModel;
using PhotoSlideshow.Assets.Rescources;

namespace PhotoSlideshow
{
    /// <summary>
    /// A helper class that provides access to a collection of localizable resources.
    /// </summary>
    public sealed class ResourceWrapper : INotifyPropertyChanged
    {
        #region Public Instance Properties

        public ApplicationStrings ApplicationStrings
        {
            get
            {
                return applicationStrings;
            }
            set
            {
                NotifyPropertyChanged("ApplicationStrings");
            }
        }
        #endregion

        private void ResourceWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            applicationStrings = new ApplicationStrings();
        }
        
        /// <summary>
        /// Created once when the type is initialized and shared by all ResourceWrapper instances.
        /// </summary>
        private static ApplicationStrings applicationStrings = new ApplicationStrings();
        
        /// <summary>
        /// Raised when an non-static property in this class changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raised when an non-static property in this class changes.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers PropertyChanged is null, so this check avoids invoking a null
            // delegate.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
   }
}

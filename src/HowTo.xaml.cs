/*
 * Code-behind for the help page; it only loads its markup.
 */
namespace PhotoSlideshow {
    #region Using Directives

    using Microsoft.Phone.Controls;

    #endregion

    public partial class HowTo {
        public HowTo() {
            InitializeComponent();
        }
    }
}

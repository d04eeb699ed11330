namespace PhotoSlideshow.Controls
{
    using System.Windows.Controls;
    /// <summary>
    /// Navigation Bar User Control
    /// </summary>
    public partial class NavigationBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationBar"/> class.
        /// </summary>
        public NavigationBar()
        {
            this.InitializeComponent();
        }
    }
}

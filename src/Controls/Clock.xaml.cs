/*
 * Creates its own ClockVM, which starts that model's clock timer, and makes it the DataContext
 * for the control's bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PhotoSlideshow.ViewModel;

namespace PhotoSlideshow.Controls
{
    public partial class Clock : UserControl
    {
        ClockVM clockVM;
        public Clock()
        {
            InitializeComponent();
            clockVM = new ClockVM();
            this.DataContext = clockVM;
                
                }
    }
}

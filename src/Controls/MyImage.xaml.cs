/*
 * Bordered picture control whose centred RotateTransform lets callers turn the photo to its camera
 * orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework.Media;

namespace PhotoSlideshow.Controls
{
    public partial class MyImage : UserControl
    {
        public MyImage()
        {
            InitializeComponent();
        }
    }
}

// Stand-in for Silverlight for Windows Phone's System.Windows.Media, .Media.Animation and
// .Media.Imaging: transforms and projections hold their values; a storyboard runs on the virtual
// clock and, at its end, holds each animation's final value on its target; images decode through
// SkiaSharp.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class Transform : DependencyObject
    {
    }

    public class CompositeTransform : Transform
    {
        public static readonly DependencyProperty TranslateXProperty = DependencyProperty.Register("TranslateX", typeof(double), typeof(CompositeTransform), new PropertyMetadata(0.0));
        public static readonly DependencyProperty ScaleXProperty = DependencyProperty.Register("ScaleX", typeof(double), typeof(CompositeTransform), new PropertyMetadata(1.0));
        public static readonly DependencyProperty ScaleYProperty = DependencyProperty.Register("ScaleY", typeof(double), typeof(CompositeTransform), new PropertyMetadata(1.0));
        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register("Rotation", typeof(double), typeof(CompositeTransform), new PropertyMetadata(0.0));

        public double TranslateX { get { return (double)GetValue(TranslateXProperty); } set { SetValue(TranslateXProperty, value); } }
        public double ScaleX { get { return (double)GetValue(ScaleXProperty); } set { SetValue(ScaleXProperty, value); } }
        public double ScaleY { get { return (double)GetValue(ScaleYProperty); } set { SetValue(ScaleYProperty, value); } }
        public double Rotation { get { return (double)GetValue(RotationProperty); } set { SetValue(RotationProperty, value); } }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get { return Get(0.0); } set { Set(value); } }
        public double CenterX { get { return Get(0.0); } set { Set(value); } }
        public double CenterY { get { return Get(0.0); } set { Set(value); } }
    }

    public class Projection : DependencyObject
    {
    }

    public class PlaneProjection : Projection
    {
        public static readonly DependencyProperty RotationYProperty = DependencyProperty.Register("RotationY", typeof(double), typeof(PlaneProjection), new PropertyMetadata(0.0));
        public static readonly DependencyProperty CenterOfRotationZProperty = DependencyProperty.Register("CenterOfRotationZ", typeof(double), typeof(PlaneProjection), new PropertyMetadata(0.0));
        public static readonly DependencyProperty GlobalOffsetZProperty = DependencyProperty.Register("GlobalOffsetZ", typeof(double), typeof(PlaneProjection), new PropertyMetadata(0.0));

        public double RotationY { get { return (double)GetValue(RotationYProperty); } set { SetValue(RotationYProperty, value); } }
        public double CenterOfRotationZ { get { return (double)GetValue(CenterOfRotationZProperty); } set { SetValue(CenterOfRotationZProperty, value); } }
        public double GlobalOffsetZ { get { return (double)GetValue(GlobalOffsetZProperty); } set { SetValue(GlobalOffsetZProperty, value); } }
    }

    public class ImageSource : DependencyObject
    {
    }

    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element != null ? element.VisualChildren.Count : 0;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((FrameworkElement)reference).VisualChildren[childIndex];
        }

        public static DependencyObject GetParent(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element != null ? element.Parent : null;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }

        /// <summary>The picture's file name, for the host's screen.</summary>
        public string SourceName { get; protected set; }

        public void SetSource(Stream streamSource)
        {
            using (var copy = new MemoryStream())
            {
                streamSource.CopyTo(copy);
                copy.Position = 0;
                // Only the image size is read through the codec and no pixels are kept, whereas
                // the phone's bitmap decodes the picture itself.
                using (var codec = SkiaSharp.SKCodec.Create(copy))
                {
                    if (codec == null) throw new Exception("The image could not be decoded.");
                    PixelWidth = codec.Info.Width;
                    PixelHeight = codec.Info.Height;
                }
            }
            var file = streamSource as FileStream;
            SourceName = file != null ? Path.GetFileName(file.Name) : null;
        }
    }

    public class BitmapImage : BitmapSource
    {
    }

    /// <summary>Records what was rendered into it and at what angle.</summary>
    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
        }

        public double RenderedAngle { get; private set; }

        public void Render(UIElement element, Transform transform)
        {
            var image = element as System.Windows.Controls.Image;
            var source = image != null ? image.Source as BitmapSource : null;
            if (source != null) SourceName = source.SourceName;
            // Only a RotateTransform's Angle is recorded, other transforms give 0, and no pixels
            // are drawn, whereas the phone renders the element into the bitmap.
            var rotate = transform as RotateTransform;
            RenderedAngle = rotate != null ? rotate.Angle : 0;
        }

        /// <summary>
        /// Empty here; on the phone this asks for the whole bitmap to be redrawn.
        /// </summary>
        public void Invalidate()
        {
        }
    }
}

namespace System.Windows.Media.Animation
{
    public enum EasingMode { EaseOut, EaseIn, EaseInOut }

    /// <summary>Values are set at a storyboard's end, so an easing only keeps its mode.</summary>
    public abstract class EasingFunctionBase : DependencyObject
    {
        public EasingMode EasingMode { get { return Get(EasingMode.EaseOut); } set { Set(value); } }
    }

    public class CubicEase : EasingFunctionBase
    {
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }

        public static KeyTime FromTimeSpan(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
    }

    public abstract class Timeline : DependencyObject
    {
        public event EventHandler Completed;

        public TimeSpan? BeginTime { get { return Get<TimeSpan?>(TimeSpan.Zero); } set { Set(value); } }
        public Duration Duration { get { return Get(Duration.Automatic); } set { Set(value); } }

        /// <summary>When the timeline ends, counted from its parent's start.</summary>
        internal virtual TimeSpan End
        {
            // Automatic and Forever both count as one second, e.g. BeginTime 0.5 s with Automatic
            // ends at 1.5 s; the phone never ends a Forever animation.
            get { return (BeginTime ?? TimeSpan.Zero) + (Duration.HasTimeSpan ? Duration.TimeSpan : TimeSpan.FromSeconds(1)); }
        }

        internal virtual object FinalValue { get { return null; } }

        internal void RaiseCompleted()
        {
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get { return Get<double?>(); } set { Set(value); } }
        public double? To { get { return Get<double?>(); } set { Set(value); } }
        public EasingFunctionBase EasingFunction { get { return Get<EasingFunctionBase>(); } set { Set(value); } }

        /// <summary>
        /// From is ignored and a null To gives no final value, so Finish leaves the target
        /// untouched; the phone would animate such a property back to its base value.
        /// </summary>
        internal override object FinalValue { get { return To; } }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public double Value { get { return Get(0.0); } set { Set(value); } }
        public KeyTime KeyTime { get { return Get<KeyTime>(); } set { Set(value); } }
    }

    public class EasingDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        private readonly Collection<DoubleKeyFrame> keyFrames = new Collection<DoubleKeyFrame>();

        public Collection<DoubleKeyFrame> KeyFrames { get { return keyFrames; } }

        internal override TimeSpan End
        {
            get
            {
                if (Duration.HasTimeSpan || keyFrames.Count == 0) return base.End;
                return (BeginTime ?? TimeSpan.Zero) + keyFrames[keyFrames.Count - 1].KeyTime.TimeSpan;
            }
        }

        internal override object FinalValue
        {
            get { return keyFrames.Count > 0 ? (object)keyFrames[keyFrames.Count - 1].Value : null; }
        }
    }

    public class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);

        private readonly Collection<Timeline> children = new Collection<Timeline>();
        private readonly List<DependencyObject> heldTargets = new List<DependencyObject>();
        private Dispatcher.Scheduled running;

        public Collection<Timeline> Children { get { return children; } }

        /// <summary>The element whose names TargetName is looked up in; the XAML loader sets it.</summary>
        internal FrameworkElement Scope { get; set; }

        public static void SetTargetName(Timeline element, string name) { element.SetValue(TargetNameProperty, name); }
        public static string GetTargetName(Timeline element) { return (string)element.GetValue(TargetNameProperty); }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.SetValue(TargetPropertyProperty, path); }
        public static PropertyPath GetTargetProperty(Timeline element) { return (PropertyPath)element.GetValue(TargetPropertyProperty); }

        internal override TimeSpan End
        {
            get
            {
                // The storyboard's own Duration is not consulted, so it ends with its latest
                // child: children ending at 0.3 s and 1.2 s with BeginTime 0.5 s give 1.7 s.
                TimeSpan longest = TimeSpan.Zero;
                foreach (Timeline child in children) if (child.End > longest) longest = child.End;
                return (BeginTime ?? TimeSpan.Zero) + longest;
            }
        }

        public void Begin()
        {
            Stop();
            running = Dispatcher.Main.Schedule(End, Finish);
        }

        public void Stop()
        {
            if (running != null) running.Cancelled = true;
            running = null;
            foreach (DependencyObject target in heldTargets) target.Release(this);
            heldTargets.Clear();
        }

        private void Finish()
        {
            running = null;
            foreach (Timeline child in children)
            {
                string name = GetTargetName(child);
                PropertyPath path = GetTargetProperty(child);
                object value = child.FinalValue;
                if (name == null || path == null || value == null || Scope == null) continue;
                object target = Scope.FindName(name);
                string[] steps = path.Path.Replace("(", "").Replace(")", "").Split('.');
                // Steps come in pairs of owner type and property, or as a single property name.
                for (int i = steps.Length > 1 ? 1 : 0; target != null; i += 2)
                {
                    // For "(UIElement.Projection).(PlaneProjection.RotationY)" the steps are
                    // UIElement, Projection, PlaneProjection, RotationY: i starts at 1, reflection
                    // reads Projection, then i is 3, the last step, so RotationY is held on the
                    // projection; indexed steps such as Children[0] are not understood.
                    if (i >= steps.Length - 1)
                    {
                        var holder = target as DependencyObject;
                        if (holder != null)
                        {
                            holder.HoldValue(steps[i], this, value);
                            heldTargets.Add(holder);
                        }
                        break;
                    }
                    PropertyInfo property = target.GetType().GetProperty(steps[i]);
                    target = property != null ? property.GetValue(target) : null;
                }
            }
            RaiseCompleted();
        }
    }
}

namespace System.Windows
{
    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }
}

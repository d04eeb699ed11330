// Stand-in for Silverlight for Windows Phone's System.Windows core: dependency properties, elements,
// the application object, message boxes and the small value types that the app and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Imitates the System.Windows core that the app uses: property values are kept by name on each
    /// object, elements link to parents without any layout, one Application is current, and message
    /// boxes are answered from a static field.
    /// </summary>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// Carries nothing, not even the OriginalSource that Silverlight's RoutedEventArgs has.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public object DefaultValue { get; private set; }
    }

    public class DependencyProperty
    {
        public static readonly object UnsetValue = new object();

        private DependencyProperty() { }

        public string Name { get; private set; }
        internal object DefaultValue { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            object value = typeMetadata != null ? typeMetadata.DefaultValue
                : (propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null);
            return new DependencyProperty { Name = name, DefaultValue = value };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    /// <summary>Holds property values by name; a storyboard's held value stands over the local one.</summary>
    public class DependencyObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, KeyValuePair<object, object>> held = new Dictionary<string, KeyValuePair<object, object>>();
        internal List<BindingExpression> bindings;

        /// <summary>Raised with the property's name whenever its effective value may have changed.</summary>
        internal event Action<DependencyObject, string> Changed;

        public Dispatcher Dispatcher { get { return Dispatcher.Main; } }

        /// <summary>
        /// Values are looked up by the property's Name alone, so two properties registered under
        /// one name on different owners share a value here, unlike Silverlight, which keys values
        /// by the DependencyProperty object.
        /// </summary>
        public object GetValue(DependencyProperty dp) { return GetByName(dp.Name, dp.DefaultValue); }

        public void SetValue(DependencyProperty dp, object value) { SetByName(dp.Name, value); }

        protected T Get<T>(T fallback = default(T), [CallerMemberName] string name = null)
        {
            return (T)GetByName(name, fallback);
        }

        protected void Set(object value, [CallerMemberName] string name = null) { SetByName(name, value); }

        internal object GetByName(string name, object fallback)
        {
            KeyValuePair<object, object> h;
            if (held.TryGetValue(name, out h)) return h.Value;
            object v;
            return values.TryGetValue(name, out v) ? v : fallback;
        }

        internal void SetByName(string name, object value)
        {
            values[name] = value;
            OnChanged(name);
        }

        internal void HoldValue(string name, object owner, object value)
        {
            held[name] = new KeyValuePair<object, object>(owner, value);
            OnChanged(name);
        }

        internal void Release(object owner)
        {
            foreach (var pair in new List<KeyValuePair<string, KeyValuePair<object, object>>>(held))
            {
                if (pair.Value.Key == owner)
                {
                    held.Remove(pair.Key);
                    OnChanged(pair.Key);
                }
            }
        }

        protected virtual void OnChanged(string name)
        {
            var changed = Changed;
            if (changed != null) changed(this, name);
        }
    }

    public enum Visibility { Visible, Collapsed }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }

        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Duration
    {
        private readonly TimeSpan? timeSpan;

        public Duration(TimeSpan timeSpan) { this.timeSpan = timeSpan; }

        public static Duration Automatic { get { return new Duration(); } }
        public bool HasTimeSpan { get { return timeSpan.HasValue; } }
        public TimeSpan TimeSpan { get { return timeSpan.Value; } }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get { return Get(Visibility.Visible); } set { Set(value); } }
        public double Opacity { get { return Get(1.0); } set { Set(value); } }
        public Transform RenderTransform { get { return Get<Transform>(); } set { Set(value); } }
        public Point RenderTransformOrigin { get { return Get<Point>(); } set { Set(value); } }
        public Projection Projection { get { return Get<Projection>(); } set { Set(value); } }
    }

    public class FrameworkElement : UIElement
    {
        private ResourceDictionary resources;
        private FrameworkElement parent;
        internal Dictionary<string, object> NameScope;

        public event RoutedEventHandler Loaded;

        public string Name { get { return Get<string>(); } set { Set(value); } }
        public double Width { get { return Get(double.NaN); } set { Set(value); } }
        public double Height { get { return Get(double.NaN); } set { Set(value); } }
        public Thickness Margin { get { return Get<Thickness>(); } set { Set(value); } }
        public object Tag { get { return Get<object>(); } set { Set(value); } }

        /// <summary>No layout runs: the actual size is the set size, else the parent's.</summary>
        public double ActualWidth
        {
            get { return !double.IsNaN(Width) ? Width : parent != null ? parent.ActualWidth : 0; }
        }

        public double ActualHeight
        {
            get { return !double.IsNaN(Height) ? Height : parent != null ? parent.ActualHeight : 0; }
        }

        public DependencyObject Parent { get { return parent; } }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        /// <summary>Inherited from the parent unless set here.</summary>
        public object DataContext
        {
            get { return Get<object>(parent != null ? parent.DataContext : null); }
            set { Set(value); BindingExpression.Refresh(this); }
        }

        /// <summary>Sets a single-child property, keeping the old child's and the new child's Parent.</summary>
        protected void SetChild(object value, [CallerMemberName] string name = null)
        {
            UIElementCollection.Adopt(null, GetByName(name, null));
            SetByName(name, value);
            UIElementCollection.Adopt(this, value);
        }

        /// <summary>The visual children of an element that holds at most one.</summary>
        internal static IList<UIElement> OneChild(object child)
        {
            return child is UIElement ? new[] { (UIElement)child } : new UIElement[0];
        }

        internal void SetParent(FrameworkElement value)
        {
            parent = value;
            BindingExpression.Refresh(this);
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.parent)
            {
                object found;
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out found)) return found;
            }
            return null;
        }

        /// <summary>
        /// Returns nothing, whereas Silverlight's SetBinding returns the binding expression it
        /// creates.
        /// </summary>
        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            BindingExpression.Attach(this, dp.Name, binding);
        }

        /// <summary>
        /// Loaded fires only when this is called; no layout pass raises it as in Silverlight.
        /// </summary>
        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        internal virtual IList<UIElement> VisualChildren
        {
            get { return new UIElement[0]; }
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    /// <summary>Markup to be instantiated per item, with the item as its DataContext.</summary>
    public class DataTemplate : DependencyObject
    {
        internal Func<object> Factory;

        public DependencyObject LoadContent()
        {
            return Factory != null ? Factory() as DependencyObject : null;
        }
    }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public class ApplicationServiceContext
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Settings
    {
        /// <summary>
        /// Only stored; no frame-rate counter is drawn, unlike Silverlight, where setting it to
        /// true shows one.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        private readonly Settings settings = new Settings();
        public Settings Settings { get { return settings; } }
    }

    public class Application
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private readonly List<object> lifetimeObjects = new List<object>();
        private readonly SilverlightHost host = new SilverlightHost();

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public ResourceDictionary Resources { get { return resources; } }
        public IList ApplicationLifetimeObjects { get { return lifetimeObjects; } }
        public SilverlightHost Host { get { return host; } }
        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Markup.XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>Hands an exception that escaped a handler to UnhandledException; true when handled.</summary>
        internal bool RaiseUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>Prints the message box and answers as the host was told.</summary>
    public static class MessageBox
    {
        /// <summary>How later OK/Cancel boxes are answered; the host's `answer` command sets it.</summary>
        public static MessageBoxResult Answer = MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox] " + caption + ": " + messageBoxText);
            return button == MessageBoxButton.OK ? MessageBoxResult.OK : Answer;
        }
    }
}

// Stand-in for the Windows Phone SDK (Microsoft.Phone.Controls, .Shell, .Tasks, .Marketplace),
// Silverlight's System.Windows.Navigation and the phone toolkit's gestures, ListPicker, ToggleSwitch
// and TransitionFrame. Pages are made from their XAML's x:Class; tasks print what they would show;
// the stand-in store holds no purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public delegate void NavigationEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri) { Content = content; Uri = uri; }
        public object Content { get; private set; }
        public Uri Uri { get; private set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigatingCancelEventArgs(Uri uri) { Uri = uri; }
        public bool Cancel { get; set; }
        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception) { Uri = uri; Exception = exception; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
        public Uri Uri { get; private set; }
    }
}

namespace Microsoft.Phone.Controls
{
    [Flags]
    public enum PageOrientation
    {
        None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, PortraitDown = 9, LandscapeLeft = 18, LandscapeRight = 34
    }

    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation) { Orientation = orientation; }
        public PageOrientation Orientation { get; private set; }
    }

    public class PhoneApplicationPage : Page
    {
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }
        public SupportedPageOrientation SupportedOrientations { get { return Get(SupportedPageOrientation.Portrait); } set { Set(value); } }

        public PageOrientation Orientation
        {
            get { return Get(PageOrientation.PortraitUp); }
            set { Set(value); }
        }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }

        protected internal virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            if (OrientationChanged != null) OrientationChanged(this, e);
        }
    }

    public class PhoneApplicationFrame : Frame
    {
        private readonly Stack<KeyValuePair<Uri, PhoneApplicationPage>> backStack = new Stack<KeyValuePair<Uri, PhoneApplicationPage>>();

        public event NavigationEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack { get { return backStack.Count > 0; } }
        public Uri CurrentSource { get; private set; }

        public PageOrientation Orientation
        {
            get { return Get(PageOrientation.PortraitUp); }
            // Settable here so a host can turn the phone; on the phone this property is read-only
            // and follows the device.
            set
            {
                Set(value);
                var page = Content as PhoneApplicationPage;
                if (page != null) Turn(page, true);
            }
        }

        /// <summary>Turns the page to the phone's orientation where the page supports it, else to portrait.</summary>
        private void Turn(PhoneApplicationPage page, bool raise)
        {
            bool portrait = (Orientation & PageOrientation.Portrait) != 0 || (page.SupportedOrientations & SupportedPageOrientation.Landscape) == 0;
            PageOrientation value = portrait && (Orientation & PageOrientation.Portrait) == 0 ? PageOrientation.PortraitUp : Orientation;
            Width = portrait ? 480 : 800;
            Height = portrait ? 800 : 480;
            if (page.Orientation == value) return;
            page.Orientation = value;
            if (raise) page.OnOrientationChanged(new OrientationChangedEventArgs(value));
        }

        public PhoneApplicationFrame()
        {
            Width = 480;
            Height = 800;
        }

        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            // The whole navigation, from building the page to Loaded, finishes inside this call,
            // whereas the phone's frame navigates asynchronously and returns before the new page
            // is shown.
            try
            {
                // The page is built before Navigating is raised, so its constructor runs even when
                // a handler then cancels the navigation.
                page = CreatePage(source);
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                var failed = new NavigationFailedEventArgs(source, ex);
                if (NavigationFailed != null) NavigationFailed(this, failed);
                Console.WriteLine("[NavigationFailed] " + source + ": " + ex.Message);
                if (!failed.Handled) throw;
                return false;
            }
            var old = Content as PhoneApplicationPage;
            if (!Leave(source)) return false;
            if (old != null) backStack.Push(new KeyValuePair<Uri, PhoneApplicationPage>(CurrentSource, old));
            Arrive(source, page);
            return true;
        }

        public void GoBack()
        {
            KeyValuePair<Uri, PhoneApplicationPage> previous = backStack.Peek();
            if (!Leave(previous.Key)) return;
            backStack.Pop();
            Arrive(previous.Key, previous.Value);
        }

        private bool Leave(Uri target)
        {
            var args = new NavigatingCancelEventArgs(target);
            if (Navigating != null) Navigating(this, args);
            var old = Content as PhoneApplicationPage;
            if (old == null) return !args.Cancel;
            if (!args.Cancel) old.OnNavigatingFrom(args);
            if (args.Cancel) return false;
            old.OnNavigatedFrom(new NavigationEventArgs(old, target));
            return true;
        }

        private void Arrive(Uri source, PhoneApplicationPage page)
        {
            CurrentSource = source;
            Content = page;
            Turn(page, false);
            var args = new NavigationEventArgs(page, source);
            if (Navigated != null) Navigated(this, args);
            page.OnNavigatedTo(args);
            page.RaiseLoaded();
        }

        /// <summary>Makes the page that the URI's XAML names in its x:Class.</summary>
        private static PhoneApplicationPage CreatePage(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            string path = source.OriginalString.Split('?')[0].TrimStart('/');
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null) throw new InvalidOperationException("No XAML resource " + path);
                string cls = (string)XDocument.Load(stream).Root.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
                return (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(cls, true));
            }
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class GestureEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class DragStartedGestureEventArgs : GestureEventArgs
    {
    }

    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        public DragDeltaGestureEventArgs(double horizontalChange) { HorizontalChange = horizontalChange; }
        public double HorizontalChange { get; private set; }
    }

    public class DragCompletedGestureEventArgs : GestureEventArgs
    {
        public DragCompletedGestureEventArgs(double horizontalChange) { HorizontalChange = horizontalChange; }
        public double HorizontalChange { get; private set; }
    }

    public class GestureListener : DependencyObject
    {
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<DragStartedGestureEventArgs> DragStarted;
        public event EventHandler<DragDeltaGestureEventArgs> DragDelta;
        public event EventHandler<DragCompletedGestureEventArgs> DragCompleted;

        public void RaiseHold() { if (Hold != null) Hold(this, new GestureEventArgs()); }
        public void RaiseDoubleTap() { if (DoubleTap != null) DoubleTap(this, new GestureEventArgs()); }

        /// <summary>A horizontal drag: started, one delta of dx, completed with dx.</summary>
        public bool RaiseDrag(double dx)
        {
            if (DragStarted == null && DragDelta == null && DragCompleted == null) return false;
            if (DragStarted != null) DragStarted(this, new DragStartedGestureEventArgs());
            if (DragDelta != null) DragDelta(this, new DragDeltaGestureEventArgs(dx));
            if (DragCompleted != null) DragCompleted(this, new DragCompletedGestureEventArgs(dx));
            return true;
        }
    }

    public static class GestureService
    {
        public static readonly DependencyProperty GestureListenerProperty = DependencyProperty.RegisterAttached("GestureListener", typeof(GestureListener), typeof(GestureService), null);

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            var listener = (GestureListener)obj.GetValue(GestureListenerProperty);
            if (listener == null) obj.SetValue(GestureListenerProperty, listener = new GestureListener());
            return listener;
        }

        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            obj.SetValue(GestureListenerProperty, value);
        }
    }

    public class ListPicker : ItemsControl
    {
        public event SelectionChangedEventHandler SelectionChanged;

        public object Header { get { return Get<object>(); } set { Set(value); } }
        public DataTemplate FullModeItemTemplate { get { return Get<DataTemplate>(); } set { Set(value); } }

        public object SelectedItem
        {
            get { return Get<object>(); }
            set
            {
                object old = SelectedItem;
                // Any value is accepted, even one not among the items; the toolkit's ListPicker
                // throws when SelectedItem is set to such a value.
                Set(value);
                if (Equals(old, value)) return;
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs(new[] { old }, new[] { value }));
            }
        }
    }

    /// <summary>A tap flips the switch, as a toggle button's does.</summary>
    public class ToggleSwitch : ToggleButton
    {
        public object Header { get { return Get<object>(); } set { Set(value); } }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService : IApplicationService
    {
        /// <summary>
        /// Kept only in memory, so nothing brings it back after a restart, unlike the phone, which
        /// restores State when a tombstoned app is activated.
        /// </summary>
        private readonly Dictionary<string, object> state = new Dictionary<string, object>();

        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public IDictionary<string, object> State { get { return state; } }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }

        /// <summary>
        /// Both do nothing; the lifecycle events fire only through the Raise methods below, not
        /// from the application's real start, close or switching as on the phone.
        /// </summary>
        public void StartService(ApplicationServiceContext context) { }
        public void StopService() { }

        public void RaiseLaunching() { if (Launching != null) Launching(this, new LaunchingEventArgs()); }
        public void RaiseClosing() { if (Closing != null) Closing(this, new ClosingEventArgs()); }
        public void RaiseActivated() { if (Activated != null) Activated(this, new ActivatedEventArgs()); }
        public void RaiseDeactivated() { if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs()); }
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem(string text) { Text = text; }

        public event EventHandler Click;

        public string Text { get; set; }
        public void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public class ApplicationBar
    {
        private readonly List<object> menuItems = new List<object>();

        public ApplicationBar() { IsVisible = true; Opacity = 1; }

        public bool IsVisible { get; set; }
        public double Opacity { get; set; }
        public System.Windows.Media.Color BackgroundColor { get; set; }
        public System.Windows.Media.Color ForegroundColor { get; set; }
        public IList MenuItems { get { return menuItems; } }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications = 1, Music = 2 }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }

        public void Show()
        {
            Console.WriteLine("[Task] MarketplaceDetailTask ContentType=" + ContentType + " ContentIdentifier=" + ContentIdentifier);
        }
    }

    public class MarketplaceSearchTask
    {
        public string SearchTerms { get; set; }

        public void Show()
        {
            Console.WriteLine("[Task] MarketplaceSearchTask SearchTerms=" + SearchTerms);
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }

        public void Show()
        {
            Console.WriteLine("[Task] EmailComposeTask To=" + To + " Subject=" + Subject);
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The stand-in store holds no purchase, so the app is always a trial.</summary>
    public sealed class LicenseInformation
    {
        public bool IsTrial()
        {
            return true;
        }
    }
}

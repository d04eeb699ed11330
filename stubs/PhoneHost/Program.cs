// Stand-in for the phone itself: launches the app as the phone does (App constructed, its lifetime
// services started, Launching raised, the frame sent to the start page in WMAppManifest.xml), then
// takes typed gestures from standard input, one a line, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace PhoneHost
{
    public static class Program
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private static PhotoSlideshow.App app;
        private static bool closed;

        private static PhoneApplicationFrame Frame { get { return app.RootFrame; } }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/PhoneHost -- <home>");
                return 2;
            }
            PhoneHome.Folder = Path.GetFullPath(args[0]);
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            Dispatcher ui = Dispatcher.Main;
            ui.Run(Launch);
            ui.RunPending();

            string line;
            while (!closed && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                ui.Run(() => Command(line));
                ui.RunPending();
            }
            if (!closed) ui.Run(Close);
            return 0;
        }

        private static void Launch()
        {
            app = new PhotoSlideshow.App();
            foreach (IApplicationService service in app.ApplicationLifetimeObjects.OfType<IApplicationService>())
                service.StartService(new ApplicationServiceContext());
            PhoneApplicationService.Current.RaiseLaunching();
            Frame.Navigated += (s, e) => Console.WriteLine("[Navigated] " + e.Uri);
            Frame.Navigate(new Uri("/" + StartPage(), UriKind.Relative));
        }

        /// <summary>The DefaultTask's NavigationPage in the app's Properties/WMAppManifest.xml.</summary>
        private static string StartPage()
        {
            using (Stream manifest = app.GetType().Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"))
            {
                return (string)XDocument.Load(manifest).Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            }
        }

        private static void Close()
        {
            PhoneApplicationService.Current.RaiseClosing();
            foreach (IApplicationService service in app.ApplicationLifetimeObjects.OfType<IApplicationService>())
                service.StopService();
            Console.WriteLine("[Closed]");
            closed = true;
        }

        private static void Command(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "show": Show(); break;
                case "menu": Menu(rest); break;
                case "tap": Tap(rest); break;
                case "hold": Gesture(l => l.RaiseHold()); break;
                case "doubletap": Gesture(l => l.RaiseDoubleTap()); break;
                case "drag": Gesture(l => l.RaiseDrag(double.Parse(rest, Invariant))); break;
                case "pick": Pick(rest); break;
                case "check": Check(int.Parse(rest, Invariant)); break;
                case "rotate": Rotate(rest); break;
                case "wait": Dispatcher.Main.Advance(TimeSpan.FromSeconds(double.Parse(rest, Invariant))); break;
                // Back goes straight to GoBack or Close here. On the phone the page first gets
                // BackKeyPress, whose handler can cancel the navigation or the exit, and this host
                // never raises it.
                case "back": if (Frame.CanGoBack) Frame.GoBack(); else Close(); break;
                case "answer": MessageBox.Answer = rest == "cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK; break;
                default: Console.WriteLine("[Host] unknown command: " + line); break;
            }
        }

        private static PhoneApplicationPage Page { get { return (PhoneApplicationPage)Frame.Content; } }

        /// <summary>The elements on screen, in drawing order: the page's tree, then the open popups' trees.</summary>
        private static IEnumerable<FrameworkElement> OnScreen()
        {
            var popups = new List<Popup>();
            foreach (FrameworkElement e in Visible(Page, popups)) yield return e;
            foreach (Popup popup in popups)
                foreach (FrameworkElement e in Visible(popup.Child as FrameworkElement, new List<Popup>())) yield return e;
        }

        private static IEnumerable<FrameworkElement> Visible(FrameworkElement element, List<Popup> popups)
        {
            if (element == null || element.Visibility != Visibility.Visible || element.Opacity <= 0) yield break;
            var popup = element as Popup;
            if (popup != null)
            {
                if (popup.IsOpen) popups.Add(popup);
                yield break;
            }
            yield return element;
            if (element is ListPicker) yield break;
            foreach (UIElement child in element.VisualChildren)
                foreach (FrameworkElement e in Visible(child as FrameworkElement, popups)) yield return e;
        }

        private static int Depth(FrameworkElement element)
        {
            int depth = 0;
            for (var e = element.Parent as FrameworkElement; e != null && !(e is PhoneApplicationFrame); e = e.Parent as FrameworkElement)
            {
                if (e is Popup) return depth + 1;
                depth++;
            }
            return depth;
        }

        private static void Show()
        {
            PhoneApplicationService service = PhoneApplicationService.Current;
            Console.WriteLine("page " + Frame.CurrentSource + " " + Page.Orientation
                + " UserIdleDetectionMode=" + service.UserIdleDetectionMode
                + " ApplicationIdleDetectionMode=" + service.ApplicationIdleDetectionMode);
            foreach (FrameworkElement e in OnScreen())
            {
                if (e.Parent is Popup) Console.WriteLine("Popup " + ((Popup)e.Parent).Name);
                string line = new string(' ', 2 * Depth(e)) + e.GetType().Name;
                if (!string.IsNullOrEmpty(e.Name)) line += " " + e.Name;
                if (!double.IsNaN(e.Width)) line += " Width=" + Number(e.Width);
                if (!double.IsNaN(e.Height)) line += " Height=" + Number(e.Height);
                Console.WriteLine(line + Shows(e));
            }
            if (Page.ApplicationBar != null && Page.ApplicationBar.IsVisible)
            {
                Console.WriteLine("ApplicationBar");
                foreach (ApplicationBarMenuItem item in Page.ApplicationBar.MenuItems) Console.WriteLine("  menu " + Printed(item.Text));
            }
        }

        private static string Number(double value)
        {
            return value.ToString(Invariant);
        }

        /// <summary>A text on one line, its line breaks written \n; commands name texts in this form.</summary>
        private static string Printed(object text)
        {
            return Convert.ToString(text, Invariant).Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        /// <summary>What an element shows: its text, check state, picked item or picture.</summary>
        private static string Shows(FrameworkElement e)
        {
            string shows = "";
            if (e is TextBlock) shows += " \"" + Printed(((TextBlock)e).Text) + "\"";
            if (e is ToggleSwitch) shows += " \"" + Printed(((ToggleSwitch)e).Header) + "\"";
            if (e is ContentControl && !(((ContentControl)e).Content is UIElement) && ((ContentControl)e).Content != null) shows += " \"" + Printed(((ContentControl)e).Content) + "\"";
            if (e is ToggleButton) shows += ((ToggleButton)e).IsChecked == true ? " checked" : " unchecked";
            if (e is ListPicker) shows += " \"" + Printed(((ListPicker)e).Header) + "\" picked \"" + ItemText((ListPicker)e, ((ListPicker)e).SelectedItem) + "\"";
            if (e is Image) shows += Picture((Image)e);
            return shows;
        }

        /// <summary>The picture, read with the transforms and projections of the elements that hold it.</summary>
        private static string Picture(Image image)
        {
            var source = image.Source as BitmapSource;
            if (source == null) return "";
            var rotate = image.RenderTransform as RotateTransform;
            var copy = source as WriteableBitmap;
            double angle = (rotate != null ? rotate.Angle : 0) + (copy != null ? copy.RenderedAngle : 0);
            double translateX = 0, scaleX = 1, scaleY = 1, rotation = 0, opacity = 1;
            PlaneProjection projection = null;
            for (FrameworkElement e = image; e != null; e = e.Parent as FrameworkElement)
            {
                var transform = e.RenderTransform as CompositeTransform;
                if (transform != null)
                {
                    translateX += transform.TranslateX;
                    scaleX *= transform.ScaleX;
                    scaleY *= transform.ScaleY;
                    rotation += transform.Rotation;
                }
                if (projection == null) projection = e.Projection as PlaneProjection;
                opacity *= e.Opacity;
            }
            projection = projection ?? new PlaneProjection();
            bool onScreen = Math.Abs(translateX) < Frame.ActualWidth && scaleX > 0 && scaleY > 0 && Math.Abs(projection.RotationY) < 90;
            return " picture " + source.SourceName + " " + source.PixelWidth + "x" + source.PixelHeight
                + (copy != null ? " turned copy" : "") + " angle " + Number(angle)
                + " TranslateX=" + Number(translateX) + " ScaleX=" + Number(scaleX) + " ScaleY=" + Number(scaleY)
                + " Rotation=" + Number(rotation) + " RotationY=" + Number(projection.RotationY)
                + " CenterOfRotationZ=" + Number(projection.CenterOfRotationZ) + " GlobalOffsetZ=" + Number(projection.GlobalOffsetZ)
                + " Opacity=" + Number(opacity) + (onScreen ? " on screen" : " off screen");
        }

        private static void Menu(string text)
        {
            ApplicationBar bar = Page.ApplicationBar;
            ApplicationBarMenuItem item = bar == null || !bar.IsVisible ? null
                : bar.MenuItems.OfType<ApplicationBarMenuItem>().FirstOrDefault(i => Printed(i.Text) == text);
            if (item == null) Console.WriteLine("[Host] no menu item " + text);
            else item.RaiseClick();
        }

        private static void Tap(string nameOrText)
        {
            ButtonBase button = OnScreen().OfType<ButtonBase>().FirstOrDefault(b => b.Name == nameOrText || Printed(b.Content) == nameOrText
                || (b.Content is TextBlock && Printed(((TextBlock)b.Content).Text) == nameOrText));
            // OnClick is called directly, with no hit test. A page button that lies under an open
            // popup therefore still responds, where on the phone the touch would reach the topmost
            // element.
            if (button == null) Console.WriteLine("[Host] nothing to tap: " + nameOrText);
            else button.OnClick();
        }

        /// <summary>A gesture on the page reaches each listener on its way up, the innermost first.</summary>
        private static void Gesture(Action<GestureListener> raise)
        {
            // Every listener on screen gets the gesture, wherever it sits. On the phone only the
            // elements under the touch point receive it, so two listeners side by side both fire
            // here where only one would on the device.
            foreach (FrameworkElement e in OnScreen().Reverse().ToList())
            {
                var listener = e.GetValue(GestureService.GestureListenerProperty) as GestureListener;
                if (listener != null) raise(listener);
            }
        }

        private static string ItemText(ItemsControl items, object item)
        {
            int index = (items.ItemsSource ?? items.Items).Cast<object>().ToList().IndexOf(item);
            if (index < 0) return Printed(item);
            var container = items.VisualChildren[index] as FrameworkElement;
            TextBlock text = Visible(container, new List<Popup>()).OfType<TextBlock>().FirstOrDefault();
            return Printed(text != null ? text.Text : item);
        }

        private static void Pick(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2);
            ListPicker picker = OnScreen().OfType<ListPicker>().FirstOrDefault(p => p.Name == parts[0]);
            object item = picker == null || parts.Length < 2 ? null
                : (picker.ItemsSource ?? picker.Items).Cast<object>().FirstOrDefault(i => ItemText(picker, i) == parts[1]);
            if (item == null) Console.WriteLine("[Host] nothing to pick: " + rest);
            else picker.SelectedItem = item;
        }

        private static void Check(int n)
        {
            ListBox list = OnScreen().OfType<ListBox>().FirstOrDefault();
            CheckBox box = list == null || n < 1 || n > list.VisualChildren.Count ? null
                : Visible(list.VisualChildren[n - 1] as FrameworkElement, new List<Popup>()).OfType<CheckBox>().FirstOrDefault();
            if (box == null) Console.WriteLine("[Host] no check box " + n);
            else box.OnClick();
        }

        private static void Rotate(string to)
        {
            switch (to)
            {
                case "portrait": Frame.Orientation = PageOrientation.PortraitUp; break;
                case "landscapeleft": Frame.Orientation = PageOrientation.LandscapeLeft; break;
                case "landscaperight": Frame.Orientation = PageOrientation.LandscapeRight; break;
                default: Console.WriteLine("[Host] unknown orientation " + to); break;
            }
        }
    }
}

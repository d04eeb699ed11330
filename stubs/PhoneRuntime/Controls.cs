// Stand-in for Silverlight for Windows Phone's System.Windows.Controls and .Controls.Primitives:
// the panels and controls that the app's XAML and code-behind use. No layout or drawing happens;
// the host reads the element tree to print the screen.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }

    /// <summary>Children collection that keeps each child's Parent.</summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            Adopt(owner, item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            Adopt(null, this[index]);
            base.SetItem(index, item);
            Adopt(owner, item);
        }

        protected override void RemoveItem(int index)
        {
            Adopt(null, this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this) Adopt(null, item);
            base.ClearItems();
        }

        internal static void Adopt(FrameworkElement parent, object child)
        {
            var element = child as FrameworkElement;
            if (element != null) element.SetParent(parent);
        }
    }

    /// <summary>
    /// Control adds nothing here, while in Silverlight it carries the template, IsEnabled, fonts
    /// and brushes.
    /// </summary>
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content
        {
            get { return Get<object>(); }
            set { SetChild(value); }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return OneChild(Content); }
        }
    }

    public class UserControl : Control
    {
        public UIElement Content
        {
            get { return Get<UIElement>(); }
            set { SetChild(value); }
        }

        internal override IList<UIElement> VisualChildren
        {
            get { return OneChild(Content); }
        }
    }

    public class Page : UserControl
    {
    }

    public class Frame : ContentControl
    {
    }

    /// <summary>
    /// Children get their Parent set, but nothing is measured or arranged. Grid rows and columns
    /// and StackPanel stacking have no effect, and Grid has no row or column definitions at all.
    /// </summary>
    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public Panel() { children = new UIElementCollection(this); }

        public UIElementCollection Children { get { return children; } }

        internal override IList<UIElement> VisualChildren { get { return children; } }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get { return Get(Orientation.Vertical); } set { Set(value); } }
    }

    public class Border : FrameworkElement
    {
        public UIElement Child
        {
            get { return Get<UIElement>(); }
            set { SetChild(value); }
        }

        public Thickness BorderThickness { get { return Get<Thickness>(); } set { Set(value); } }

        internal override IList<UIElement> VisualChildren
        {
            get { return OneChild(Child); }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get { return Get(""); } set { Set(value); } }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get { return Get<ImageSource>(); } set { Set(value); } }
        public Stretch Stretch { get { return Get(Stretch.Uniform); } set { Set(value); } }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get { return Get(false); } set { Set(value); } }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    public class CheckBox : ToggleButton
    {
    }

    /// <summary>Makes one element per item, from ItemTemplate with the item as DataContext.</summary>
    public class ItemsControl : Control
    {
        private readonly List<UIElement> containers = new List<UIElement>();
        private readonly ObservableCollection<object> items = new ObservableCollection<object>();

        public ItemsControl()
        {
            items.CollectionChanged += (s, e) => { if (ItemsSource == null) Generate(items); };
        }

        public Collection<object> Items { get { return items; } }

        public DataTemplate ItemTemplate { get { return Get<DataTemplate>(); } set { Set(value); Generate(ItemsSource ?? items); } }

        public IEnumerable ItemsSource
        {
            get { return Get<IEnumerable>(); }
            set { Set(value); Generate(value ?? items); }
        }

        internal override IList<UIElement> VisualChildren { get { return containers; } }

        private void Generate(IEnumerable source)
        {
            foreach (UIElement old in containers) UIElementCollection.Adopt(null, old);
            containers.Clear();
            foreach (object item in source)
            {
                var element = ItemTemplate != null ? ItemTemplate.LoadContent() as FrameworkElement : null;
                if (element == null) element = new TextBlock { Text = Convert.ToString(item) };
                element.DataContext = item;
                containers.Add(element);
                UIElementCollection.Adopt(this, element);
            }
        }
    }

    /// <summary>
    /// ListBox adds nothing to ItemsControl. There is no SelectedItem, no selection event and no
    /// ListBoxItem wrapper, so each container is the template's root element.
    /// </summary>
    public class ListBox : ItemsControl
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        public ICommand Command { get { return Get<ICommand>(); } set { Set(value); } }
        public object CommandParameter { get { return Get<object>(); } set { Set(value); } }

        /// <summary>A tap: raises Click, then runs the command.</summary>
        public virtual void OnClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }

    public class ToggleButton : ButtonBase
    {
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get { return Get<bool?>(false); }
            set
            {
                bool changed = IsChecked != value;
                Set(value);
                if (!changed) return;
                // A null IsChecked raises Unchecked here, whereas Silverlight raises Indeterminate
                // for null.
                var handler = value == true ? Checked : Unchecked;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }

        public override void OnClick()
        {
            // There is no IsThreeState, so a tap turns unchecked or null into checked and checked
            // into unchecked, never into null.
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    public class Popup : FrameworkElement
    {
        public bool IsOpen { get { return Get(false); } set { Set(value); } }

        public UIElement Child
        {
            get { return Get<UIElement>(); }
            set { SetChild(value); }
        }
    }
}

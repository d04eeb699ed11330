// Stand-in for Silverlight's System.Windows.Data: bindings with a dotted Path (static properties
// reached through an instance, as on the phone), Source, RelativeSource Self, Converter and Mode.
// Without Source a binding reads the element's inherited DataContext and follows
// INotifyPropertyChanged along its path; TwoWay writes the target's changes back.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// OneTime is absent here, unlike in Silverlight.
    /// </summary>
    public enum BindingMode { OneWay = 1, TwoWay = 3 }

    /// <summary>
    /// Only Self is offered, while Silverlight also has TemplatedParent.
    /// </summary>
    public enum RelativeSourceMode { Self = 2 }

    public class RelativeSource
    {
        public RelativeSource(RelativeSourceMode mode) { Mode = mode; }
        public RelativeSourceMode Mode { get; set; }
    }

    public class Binding
    {
        public Binding() { Mode = BindingMode.OneWay; }

        /// <summary>
        /// ElementName, StringFormat, FallbackValue and TargetNullValue are absent, unlike on
        /// Silverlight's Binding.
        /// </summary>
        public PropertyPath Path { get; set; }
        public object Source { get; set; }
        public RelativeSource RelativeSource { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public BindingMode Mode { get; set; }
    }

    /// <summary>One binding on one property of one element.</summary>
    public class BindingExpression
    {
        private readonly DependencyObject target;
        private readonly PropertyInfo property;
        private readonly Binding binding;
        private readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();
        private readonly List<DependencyObject> watchedObjects = new List<DependencyObject>();
        private object leaf;
        private PropertyInfo leafProperty;
        private bool updating;

        private BindingExpression(DependencyObject target, PropertyInfo property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        internal static void Attach(DependencyObject target, string propertyName, Binding binding)
        {
            var expression = new BindingExpression(target, target.GetType().GetProperty(propertyName), binding);
            if (target.bindings == null) target.bindings = new List<BindingExpression>();
            target.bindings.RemoveAll(b => b.property.Name == propertyName);
            target.bindings.Add(expression);
            if (binding.Mode == BindingMode.TwoWay) target.Changed += expression.OnTargetChanged;
            expression.Update();
        }

        /// <summary>Re-reads the bindings of an element and those below it, after a DataContext change.</summary>
        internal static void Refresh(FrameworkElement element)
        {
            if (element.bindings != null)
            {
                foreach (BindingExpression b in element.bindings.ToArray())
                    if (b.binding.Source == null && b.binding.RelativeSource == null) b.Update();
            }
            foreach (UIElement child in element.VisualChildren)
                if (child is FrameworkElement) Refresh((FrameworkElement)child);
        }

        private void Update()
        {
            foreach (INotifyPropertyChanged n in watched) n.PropertyChanged -= OnSourceChanged;
            watched.Clear();
            foreach (DependencyObject o in watchedObjects) o.Changed -= OnObjectChanged;
            watchedObjects.Clear();
            leaf = null;
            leafProperty = null;
            object value = binding.Source;
            if (value == null)
            {
                var element = target as FrameworkElement;
                value = binding.RelativeSource != null ? target : element != null ? element.DataContext : null;
            }
            string path = binding.Path != null ? binding.Path.Path : "";
            foreach (string step in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null) return;
                if (value is DependencyObject)
                {
                    ((DependencyObject)value).Changed += OnObjectChanged;
                    watchedObjects.Add((DependencyObject)value);
                }
                if (value is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)value).PropertyChanged += OnSourceChanged;
                    watched.Add((INotifyPropertyChanged)value);
                }
                leaf = value;
                leafProperty = value.GetType().GetProperty(step, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                value = leafProperty != null ? leafProperty.GetValue(leafProperty.GetGetMethod().IsStatic ? null : value) : null;
            }
            // As on the phone, a path that cannot be followed leaves the target as it is.
            if (value == null && leafProperty == null) return;
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, property.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == DependencyProperty.UnsetValue) return;
            updating = true;
            try
            {
                property.SetValue(target, value);
            }
            finally
            {
                updating = false;
            }
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        private void OnObjectChanged(DependencyObject sender, string name)
        {
            if (!updating && binding.Path != null && Array.IndexOf(binding.Path.Path.Split('.'), name) >= 0) Update();
        }

        private void OnTargetChanged(DependencyObject sender, string name)
        {
            // The source is written back on every change of the target property, with no
            // UpdateSourceTrigger and no validation. In Silverlight, TextBox.Text for one writes
            // back only when focus leaves it.
            if (updating || name != property.Name || leaf == null || leafProperty == null || !leafProperty.CanWrite) return;
            object value = property.GetValue(target);
            if (binding.Converter != null)
                value = binding.Converter.ConvertBack(value, leafProperty.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == DependencyProperty.UnsetValue) return;
            if (value != null && !leafProperty.PropertyType.IsInstanceOfType(value))
                value = System.Convert.ChangeType(value, Nullable.GetUnderlyingType(leafProperty.PropertyType) ?? leafProperty.PropertyType, CultureInfo.InvariantCulture);
            leafProperty.SetValue(leafProperty.GetSetMethod().IsStatic ? null : leaf, value);
        }
    }
}

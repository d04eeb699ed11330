// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: builds the markup onto the
// given component. It handles what the app's XAML uses: attribute values converted from text,
// property elements, attached properties, content properties, events wired to the component's
// handlers, x:Name and x:Key, {StaticResource}, {Binding}, {RelativeSource Self} and DataTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Reads the XAML embedded in the component's assembly and builds it onto the component by
    /// reflection: Fill walks attributes and child elements, Create makes each child element's
    /// object, ResolveType maps XML names to types, and ParseValue turns attribute text into
    /// values.
    /// </summary>
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Media",
            "System.Windows.Media.Animation", "System.Windows.Media.Imaging"
        };
        private static readonly string[] ContentProperties = { "Children", "Content", "Child", "Items", "KeyFrames" };

        /// <summary>What one load shares: the component, its name scope and the elements above the one being built.</summary>
        private class Context
        {
            public object Component;
            public FrameworkElement ScopeOwner;
            public Dictionary<string, object> Names;
            public Assembly LocalAssembly;
            public List<object> Ancestors = new List<object>();
        }

        public static void Load(object component, Uri uri)
        {
            string location = uri.OriginalString;
            int split = location.IndexOf(";component/", StringComparison.Ordinal);
            string assemblyName = location.Substring(1, split - 1);
            string path = location.Substring(split + ";component/".Length);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
            XElement root;
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null) throw new IOException("No XAML resource " + path + " in " + assemblyName);
                root = XDocument.Load(stream).Root;
            }
            var context = new Context { Component = component, LocalAssembly = assembly, Names = new Dictionary<string, object>() };
            context.ScopeOwner = component as FrameworkElement;
            if (context.ScopeOwner != null) context.ScopeOwner.NameScope = context.Names;
            Fill(component, root, context);
        }

        private static object Create(XElement element, Context context)
        {
            Type type = ResolveType(element.Name, context);
            if (type == typeof(DataTemplate)) return MakeTemplate(element, context);
            object obj = Activator.CreateInstance(type);
            Fill(obj, element, context);
            return obj;
        }

        /// <summary>A template loads its content anew each time, in a name scope of its own.</summary>
        private static DataTemplate MakeTemplate(XElement element, Context context)
        {
            var ancestors = new List<object>(context.Ancestors);
            XElement content = element.Elements().FirstOrDefault();
            var template = new DataTemplate();
            template.Factory = () =>
            {
                if (content == null) return null;
                var inner = new Context
                {
                    Component = context.Component, LocalAssembly = context.LocalAssembly,
                    Names = new Dictionary<string, object>(), Ancestors = new List<object>(ancestors)
                };
                object obj = Create(content, inner);
                var element2 = obj as FrameworkElement;
                if (element2 != null) element2.NameScope = inner.Names;
                return obj;
            };
            return template;
        }

        private static void Fill(object obj, XElement element, Context context)
        {
            context.Ancestors.Add(obj);
            try
            {
                var storyboard = obj as Storyboard;
                if (storyboard != null) storyboard.Scope = context.ScopeOwner;
                foreach (XAttribute attribute in element.Attributes())
                {
                    if (attribute.IsNamespaceDeclaration) continue;
                    string ns = attribute.Name.NamespaceName;
                    string local = attribute.Name.LocalName;
                    if (ns == XamlNs)
                    {
                        if (local == "Name") SetName(obj, attribute.Value, context);
                        continue;
                    }
                    if (ns != "" && ns != Presentation && !ns.StartsWith("clr-namespace:")) continue;
                    if (local.Contains("."))
                        SetAttached(obj, ns == "" ? element.Name.Namespace + local.Split('.')[0] : XName.Get(local.Split('.')[0], ns), local.Split('.')[1], attribute.Value, context);
                    else
                        SetMember(obj, local, attribute.Value, context);
                }
                foreach (XElement child in element.Elements())
                {
                    string local = child.Name.LocalName;
                    if (local.Contains("."))
                    {
                        string[] parts = local.Split('.');
                        Type owner = ResolveType(child.Name.Namespace + parts[0], context);
                        List<object> values = child.Elements().Select(e => Create(e, context)).ToList();
                        if (owner.IsInstanceOfType(obj))
                            SetProperty(obj, obj.GetType().GetProperty(parts[1]), values, child, context);
                        else
                            SetAttachedValue(obj, owner, parts[1], values.FirstOrDefault());
                    }
                    else
                    {
                        object value = Create(child, context);
                        // The content property is the first name from a fixed list that the type
                        // has, not the one named by ContentPropertyAttribute as in Silverlight's
                        // parser.
                        PropertyInfo content = ContentProperties.Select(n => obj.GetType().GetProperty(n)).FirstOrDefault(p => p != null);
                        if (content == null) throw new XamlParseException(obj.GetType().Name + " has no content property");
                        SetProperty(obj, content, new List<object> { value }, child, context);
                    }
                }
            }
            finally
            {
                context.Ancestors.RemoveAt(context.Ancestors.Count - 1);
            }
        }

        private static void SetName(object obj, string name, Context context)
        {
            var element = obj as FrameworkElement;
            if (element != null) element.Name = name;
            context.Names[name] = obj;
        }

        /// <summary>Collections get each value added (dictionaries by x:Key or x:Name); other properties get the value.</summary>
        private static void SetProperty(object obj, PropertyInfo property, List<object> values, XElement source, Context context)
        {
            object current = property.CanRead ? property.GetValue(obj) : null;
            if (current is IDictionary)
            {
                List<XElement> elements = source.Name.LocalName.Contains(".") ? source.Elements().ToList() : new List<XElement> { source };
                for (int i = 0; i < values.Count; i++)
                {
                    XElement e = elements[i];
                    string key = (string)e.Attribute(XName.Get("Key", XamlNs)) ?? (string)e.Attribute(XName.Get("Name", XamlNs));
                    ((IDictionary)current)[key] = values[i];
                }
            }
            else if (current is IList && !(current is Array) && !property.PropertyType.IsAssignableFrom(typeof(string)))
            {
                foreach (object value in values) ((IList)current).Add(value);
            }
            else
            {
                property.SetValue(obj, values.FirstOrDefault());
            }
        }

        private static void SetMember(object obj, string name, string text, Context context)
        {
            Type type = obj.GetType();
            EventInfo evt = type.GetEvent(name);
            if (evt != null)
            {
                MethodInfo handler = context.Component.GetType().GetMethod(name == text ? name : text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (handler == null) throw new XamlParseException("No handler " + text + " on " + context.Component.GetType().Name);
                evt.AddEventHandler(obj, Delegate.CreateDelegate(evt.EventHandlerType, context.Component, handler));
                return;
            }
            PropertyInfo property = type.GetProperty(name);
            if (property == null) throw new XamlParseException(type.Name + " has no property " + name);
            object value = ParseValue(text, property.PropertyType, context);
            if (value is Binding)
                BindingExpression.Attach((DependencyObject)obj, name, (Binding)value);
            else
                property.SetValue(obj, value);
        }

        private static void SetAttached(object obj, XName owner, string name, string text, Context context)
        {
            Type ownerType = ResolveType(owner, context);
            MethodInfo setter = ownerType.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            Type valueType = setter != null ? setter.GetParameters()[1].ParameterType : typeof(string);
            SetAttachedValue(obj, ownerType, name, ParseValue(text, valueType, context));
        }

        private static void SetAttachedValue(object obj, Type ownerType, string name, object value)
        {
            MethodInfo setter = ownerType.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            if (setter != null)
                setter.Invoke(null, new[] { obj, value });
            else
                ((DependencyObject)obj).SetByName(name, value);
        }

        private static Type ResolveType(XName name, Context context)
        {
            string ns = name.NamespaceName;
            IEnumerable<string> candidates;
            IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (ns == Presentation)
            {
                candidates = PresentationNamespaces.Select(n => n + "." + name.LocalName);
                assemblies = new[] { typeof(XamlLoader).Assembly };
            }
            else if (ns.StartsWith("clr-namespace:"))
            {
                string[] parts = ns.Substring("clr-namespace:".Length).Split(';');
                candidates = new[] { parts[0] + "." + name.LocalName };
                if (parts.Length == 1) assemblies = new[] { context.LocalAssembly };
            }
            else
            {
                throw new XamlParseException("Unknown XML namespace " + ns);
            }
            foreach (string candidate in candidates)
            {
                foreach (Assembly assembly in assemblies)
                {
                    Type type = assembly.GetType(candidate);
                    if (type != null) return type;
                }
            }
            throw new XamlParseException("Unknown type " + name);
        }

        private static object ParseValue(string text, Type type, Context context)
        {
            // A value beginning with the {} escape is kept whole, braces included, whereas the
            // XAML parser strips the {} and keeps the rest.
            if (text.StartsWith("{") && !text.StartsWith("{}")) return ParseExtension(text, context);
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (target == typeof(string) || target == typeof(object)) return text;
            if (target == typeof(double)) return text == "Auto" ? double.NaN : double.Parse(text, inv);
            if (target == typeof(int)) return int.Parse(text, inv);
            if (target == typeof(bool)) return bool.Parse(text);
            if (target.IsEnum) return Enum.Parse(target, text);
            if (target == typeof(TimeSpan)) return TimeSpan.Parse(text, inv);
            // Only Automatic and time spans are read; Forever, which Silverlight's parser accepts
            // for a Duration, fails in TimeSpan.Parse here.
            if (target == typeof(Duration)) return text == "Automatic" ? Duration.Automatic : new Duration(TimeSpan.Parse(text, inv));
            if (target == typeof(KeyTime)) return KeyTime.FromTimeSpan(TimeSpan.Parse(text, inv));
            double[] numbers = null;
            if (target == typeof(Thickness) || target == typeof(Point))
                numbers = text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, inv)).ToArray();
            if (target == typeof(Point)) return new Point(numbers[0], numbers[1]);
            if (target == typeof(Thickness))
            {
                if (numbers.Length == 1) return new Thickness(numbers[0]);
                if (numbers.Length == 2) return new Thickness(numbers[0], numbers[1], numbers[0], numbers[1]);
                return new Thickness(numbers[0], numbers[1], numbers[2], numbers[3]);
            }
            // Only named Colors are known; the #RRGGBB and #AARRGGBB forms that Silverlight's
            // parser accepts throw here.
            if (target == typeof(Color))
            {
                PropertyInfo named = typeof(Colors).GetProperty(text);
                if (named == null) throw new XamlParseException("Unknown colour " + text);
                return named.GetValue(null);
            }
            ConstructorInfo fromString = target.GetConstructor(new[] { typeof(string) });
            if (fromString != null) return fromString.Invoke(new object[] { text });
            throw new XamlParseException("Cannot convert '" + text + "' to " + type.Name);
        }

        /// <summary>{StaticResource key}, {Binding ...} and {RelativeSource Self}.</summary>
        private static object ParseExtension(string text, Context context)
        {
            string body = text.Substring(1, text.Length - 2).Trim();
            int space = body.IndexOf(' ');
            string kind = space < 0 ? body : body.Substring(0, space);
            string rest = space < 0 ? "" : body.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    return FindResource(rest, context);
                case "RelativeSource":
                    return new RelativeSource((RelativeSourceMode)Enum.Parse(typeof(RelativeSourceMode), rest));
                case "Binding":
                    var binding = new Binding();
                    foreach (string part in SplitArguments(rest))
                    {
                        int eq = part.IndexOf('=');
                        string key = eq < 0 ? "Path" : part.Substring(0, eq).Trim();
                        string value = eq < 0 ? part : part.Substring(eq + 1).Trim();
                        object parsed = value.StartsWith("{") ? ParseExtension(value, context) : value;
                        switch (key)
                        {
                            case "Path": binding.Path = new PropertyPath(value); break;
                            case "Source": binding.Source = parsed; break;
                            case "RelativeSource": binding.RelativeSource = (RelativeSource)parsed; break;
                            case "Converter": binding.Converter = (IValueConverter)parsed; break;
                            case "ConverterParameter": binding.ConverterParameter = parsed; break;
                            case "Mode": binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value); break;
                            default: throw new XamlParseException("Unknown binding part " + key);
                        }
                    }
                    return binding;
                default:
                    throw new XamlParseException("Unknown markup extension " + kind);
            }
        }

        private static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
                else if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
            }
        }

        /// <summary>Up the elements being built, then the application's resources.</summary>
        private static object FindResource(string key, Context context)
        {
            for (int i = context.Ancestors.Count - 1; i >= 0; i--)
            {
                var element = context.Ancestors[i] as FrameworkElement;
                object found;
                if (element != null && element.Resources.TryGetValue(key, out found)) return found;
            }
            object resource;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out resource)) return resource;
            throw new XamlParseException("No resource " + key);
        }
    }

    /// <summary>
    /// Carries only a message, without the LineNumber and LinePosition that Silverlight's
    /// XamlParseException reports.
    /// </summary>
    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }
}

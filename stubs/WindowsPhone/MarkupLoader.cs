// Stands in for the Windows Phone 8 platform: the markup reader behind Application.LoadComponent.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Builds the element tree of a component from its markup: elements by type name, x:Name, event
    /// attributes wired to the component's handlers and the values the app reads, converted from their
    /// strings. What nothing reads (resources, styles, attached properties, definitions) is ignored.
    /// </summary>
    internal static class MarkupLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XName name = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

        /// <summary>
        /// Opens "/Assembly;component/Path" from the resources of that assembly; null when it isn't there.
        /// </summary>
        internal static Stream OpenResource(Uri uri)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(";component/");
            return parts.Length == 2 ? Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]) : null;
        }

        internal static XElement Read(Uri uri)
        {
            using (Stream stream = OpenResource(uri))
            {
                return XElement.Load(stream);
            }
        }

        internal static void Load(object component, Uri uri)
        {
            Fill(component, Read(uri), component);
        }

        private static void Fill(object element, XElement markup, object component)
        {
            foreach (XAttribute attribute in markup.Attributes())
            {
                Set(element, attribute, component);
            }
            foreach (XElement child in markup.Elements())
            {
                string localName = child.Name.LocalName;
                if (!localName.Contains('.'))
                {
                    ((UIElement)element).AddChild((UIElement)Create(child, component));
                }
                else if (element.GetType().GetProperty(localName.Substring(localName.IndexOf('.') + 1))?.GetValue(element) is IList list)
                {
                    foreach (XElement item in child.Elements())
                    {
                        list.Add(Create(item, component));
                    }
                }
            }
        }

        /// <summary>
        /// The presentation namespace's elements stand in System.Windows.Controls; a clr-namespace
        /// prefix names its own.
        /// </summary>
        private static object Create(XElement markup, object component)
        {
            string ns = markup.Name.NamespaceName;
            // Types are looked up only in this stub's assembly and a clr-namespace's assembly=
            // part is dropped, where the XAML parser loads the assembly named there.
            string typeName = (ns == Presentation ? "System.Windows.Controls" : ns.Substring("clr-namespace:".Length).Split(';')[0])
                + "." + markup.Name.LocalName;
            object element = Activator.CreateInstance(typeof(MarkupLoader).Assembly.GetType(typeName, true));
            Fill(element, markup, component);
            return element;
        }

        private static void Set(object element, XAttribute attribute, object component)
        {
            if (attribute.Name == name)
            {
                ((FrameworkElement)element).Name = attribute.Value;
                return;
            }
            // Markup extensions such as {Binding} or {StaticResource} are skipped, so the property
            // keeps its default, where the XAML parser resolves them.
            if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{"))
            {
                return;
            }
            EventInfo handlerEvent = element.GetType().GetEvent(attribute.Name.LocalName);
            if (handlerEvent != null)
            {
                handlerEvent.AddEventHandler(element, Delegate.CreateDelegate(handlerEvent.EventHandlerType, component, attribute.Value));
                return;
            }
            PropertyInfo property = element.GetType().GetProperty(attribute.Name.LocalName);
            if (property != null && property.CanWrite)
            {
                property.SetValue(element, Convert(attribute.Value, property.PropertyType));
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(double))
            {
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
                return v.Length == 1 ? new Thickness(v[0]) : v.Length == 2 ? new Thickness(v[0], v[1], v[0], v[1]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(Brush))
            {
                // Only a property name of Colors is taken; a hex value such as #FF0000 throws
                // here, where the XAML parser accepts it.
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            }
            if (type == typeof(ImageSource))
            {
                return new BitmapImage(new Uri(text, UriKind.Relative));
            }
            return text;
        }
    }
}

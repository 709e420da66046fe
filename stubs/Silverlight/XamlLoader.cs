// Stand-in of the Silverlight runtime, not Silverlight itself: the XAML reader behind
// Application.LoadComponent. It reads the XAML that Silverlight.targets embedded onto the component.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string ClrNamespace = "clr-namespace:";

        /// <summary>Reads "/Assembly;component/Folder/Page.xaml", embedded as "Assembly.Folder.Page.xaml".</summary>
        internal static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Assembly assembly = component.GetType().Assembly;
            using (var stream = assembly.GetManifestResourceStream(parts[0] + "." + parts[1].Replace('/', '.')))
            {
                var names = new Dictionary<string, object>();
                Fill(component, XElement.Load(stream), component, names);
                if (component is FrameworkElement element) element.names = names;
            }
        }

        /// <summary>Attributes become properties, events joined to the component's handlers, and names;
        /// child elements become content, children or the values of property elements.</summary>
        private static void Fill(object target, XElement element, object component, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = target;
                    if (target is FrameworkElement named) named.Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == X) { }
                else if (type.GetEvent(attribute.Name.LocalName) is EventInfo handler)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                else
                {
                    // No markup extension is read, so a value in braces is converted as plain
                    // text; an attribute that names no property of the type, such as an attached
                    // Canvas.Left, leaves property null and fails; Silverlight's XAML reader
                    // handles both.
                    PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    PropertyInfo property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                    foreach (var item in child.Elements())
                    {
                        object value = Create(item, component, names);
                        if (property.GetValue(target) is IDictionary dictionary)
                        {
                            dictionary[(string)item.Attribute(X + "Key") ?? (string)item.Attribute(X + "Name")] = value;
                        }
                        else property.SetValue(target, value);
                    }
                }
                else if (target is Panel panel) panel.Children.Add((UIElement)Create(child, component, names));
                else ((UserControl)target).Content = (UIElement)Create(child, component, names);
            }
        }

        private static object Create(XElement element, object component, Dictionary<string, object> names)
        {
            string xmlns = element.Name.NamespaceName;
            Type type = xmlns.StartsWith(ClrNamespace)
                ? FindType(xmlns.Substring(ClrNamespace.Length).Split(';')[0] + "." + element.Name.LocalName, component)
                : typeof(UIElement).Assembly.GetExportedTypes().First(t => t.Name == element.Name.LocalName);
            object created = Activator.CreateInstance(type);
            Fill(created, element, component, names);
            return created;
        }

        private static Type FindType(string fullName, object component)
        {
            return component.GetType().Assembly.GetType(fullName) ?? typeof(UIElement).Assembly.GetType(fullName, true);
        }

        private static object Convert(string text, Type type)
        {
            // Only enums and IConvertible targets convert here; values that Silverlight's XAML
            // reader builds through type converters, such as brushes or a Uri, fail.
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type == typeof(object) ? typeof(string) : type, CultureInfo.InvariantCulture);
        }
    }
}

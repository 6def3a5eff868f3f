// Stand-in for Silverlight's XAML reader: builds a page's or the application's tree from the XAML
// that WindowsPhone.targets embedded, passing over what the stand-in has no member for.
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    internal static class XamlLoader
    {
        static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                return XElement.Load(stream);
            }
        }

        /// <summary>
        /// Creates the component whose XAML stands at the path; its constructor loads the rest.
        /// </summary>
        internal static object Create(Assembly assembly, string path)
        {
            return Activator.CreateInstance(assembly.GetType((string)Read(assembly, path).Attribute(x + "Class"), true));
        }

        /// <summary>
        /// Applies the element to the target; the component, the tree's root, holds the handlers and
        /// the names.
        /// </summary>
        internal static void Load(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name == x + "Name")
                {
                    ((FrameworkElement)component).names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Value.StartsWith("{"))
                {
                    // An attribute in no namespace sets the event or property that has its name. A
                    // markup extension, a property that is neither an enum nor takes a string, and
                    // a name with no member are passed over silently. Silverlight's parser
                    // converts such values through type converters and throws on an unknown
                    // member.
                    EventInfo handled = target.GetType().GetEvent(attribute.Name.LocalName);
                    PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                    if (handled != null)
                    {
                        MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, handler));
                    }
                    else if (property != null && property.PropertyType.IsEnum)
                    {
                        property.SetValue(target, Enum.Parse(property.PropertyType, attribute.Value));
                    }
                    else if (property != null && property.PropertyType.IsAssignableFrom(typeof(string)))
                    {
                        property.SetValue(target, attribute.Value);
                    }
                }
            }
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element such as Application.ApplicationLifetimeObjects.
                    PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                    if (property?.GetValue(target) is IList list)
                    {
                        foreach (XElement item in child.Elements())
                        {
                            list.Add(Create(item, component));
                        }
                    }
                }
                else if (target is Panel panel)
                {
                    panel.Children.Add((UIElement)Create(child, component));
                }
                else if (target is Pivot pivot)
                {
                    pivot.Items.Add((PivotItem)Create(child, component));
                }
                else
                {
                    ((ContentControl)target).Content = Create(child, component);
                }
            }
        }

        static object Create(XElement element, object component)
        {
            string space = element.Name.NamespaceName.StartsWith("clr-namespace:")
                ? element.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(space + "." + element.Name.LocalName))
                .First(found => found != null);
            object created = Activator.CreateInstance(type);
            Load(created, element, component);
            return created;
        }
    }
}

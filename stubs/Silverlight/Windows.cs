// Stand-in of the Silverlight runtime, not Silverlight itself: the types and members of
// System.Windows that the game calls, doing plain in-memory work (no layout, drawing or browser).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class ExceptionRoutedEventArgs : RoutedEventArgs { }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class DependencyProperty { }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty property, object value) { values[property] = value; }

        /// <summary>
        /// An unset property gives null here, unlike Silverlight, which gives the property's
        /// default value, such as 0 for Canvas.Left and Canvas.Top.
        /// </summary>
        public object GetValue(DependencyProperty property) { return values.TryGetValue(property, out var value) ? value : null; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseEventHandler MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown;

        internal void RaiseKey(Key key, bool down)
        {
            (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs { Key = key });
        }

        internal void RaiseMouse(Point position)
        {
            MouseMove?.Invoke(this, new MouseEventArgs { position = position });
            MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs { position = position });
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public DependencyObject Parent { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;

        /// <summary>Answers from the name scope that LoadComponent gave this component.</summary>
        public object FindName(string name)
        {
            // An element that LoadComponent did not fill answers null here, unlike Silverlight,
            // which searches the name scope that the element belongs to.
            return names != null && names.TryGetValue(name, out var found) ? found : null;
        }

        internal virtual IEnumerable<FrameworkElement> TreeChildren() { return Enumerable.Empty<FrameworkElement>(); }

        /// <summary>Makes this the child's parent; Loaded reaches the child's tree once this is under RootVisual.</summary>
        internal void Attach(UIElement child)
        {
            var element = (FrameworkElement)child;
            // An existing parent is simply replaced here, while Silverlight throws when an element
            // that already has a parent is added again.
            element.Parent = this;
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                if (e == Application.Current?.RootVisual) { element.RaiseLoaded(); return; }
            }
        }

        internal static void Detach(UIElement child) { ((FrameworkElement)child).Parent = null; }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (var child in TreeChildren().ToList()) child.RaiseLoaded();
        }
    }

    public class Application
    {
        private UIElement rootVisual;

        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get { return Plugin.Host; } }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual
        {
            get { return rootVisual; }
            set { rootVisual = value; (value as FrameworkElement)?.RaiseLoaded(); }
        }

        public static void LoadComponent(object component, Uri resourceLocator) { XamlLoader.Load(component, resourceLocator); }

        internal void OnStartup() { Startup?.Invoke(this, new StartupEventArgs()); }
        internal void OnExit() { Exit?.Invoke(this, EventArgs.Empty); }
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) { UnhandledException?.Invoke(this, e); }
    }

    public class Deployment
    {
        public static Deployment Current { get; internal set; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    /// <summary>No dialog: the text goes to the host's output.</summary>
    public static class MessageBox
    {
        public static void Show(string messageText) { Console.WriteLine(messageText); }
    }
}

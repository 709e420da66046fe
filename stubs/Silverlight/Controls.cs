// Stand-in of the Silverlight runtime, not Silverlight itself: the controls, shapes and media types
// that the game and its XAML use. Properties hold their values; nothing is laid out, drawn or played.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Always reports success here, while Silverlight's Focus returns false when the control
        /// cannot take focus, for instance when it is disabled or not visible.
        /// </summary>
        public bool Focus() { return true; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>A disabled button takes no click.</summary>
        internal void OnClick()
        {
            if (IsEnabled) Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        protected internal UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null) Detach(content);
                content = value;
                if (value != null) Attach(value);
            }
        }

        internal override IEnumerable<FrameworkElement> TreeChildren()
        {
            return content == null ? Enumerable.Empty<FrameworkElement>() : new[] { (FrameworkElement)content };
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly Panel owner;

        internal UIElementCollection(Panel owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.Attach(item);
        }

        /// <summary>
        /// Only RemoveItem detaches: Clear goes through ClearItems, which leaves Parent set, and
        /// replacing an item by index goes through SetItem, which attaches nothing, whereas
        /// Silverlight updates the parent in both cases.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            FrameworkElement.Detach(this[index]);
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; }

        internal override IEnumerable<FrameworkElement> TreeChildren() { return Children.Cast<FrameworkElement>(); }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty();
        public static readonly DependencyProperty TopProperty = new DependencyProperty();
    }

    public class Grid : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement { }

    public class DataGrid : Control
    {
        public IEnumerable ItemsSource { get; set; }
    }

    /// <summary>Plays nothing: Play() ends the clip on the dispatcher, or fails it when it has no source.</summary>
    public class MediaElement : FrameworkElement
    {
        private Stream source;

        public double Volume { get; set; }
        public event RoutedEventHandler MediaEnded;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        public void SetSource(Stream stream) { source = stream; }

        public void Play()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (source != null) MediaEnded?.Invoke(this, new RoutedEventArgs());
                else MediaFailed?.Invoke(this, new ExceptionRoutedEventArgs());
            });
        }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement { }

    public class Ellipse : FrameworkElement { }
}

namespace System.Windows.Media
{
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void Raise() { Rendering?.Invoke(null, EventArgs.Empty); }

        internal static void Reset() { Rendering = null; }
    }

    public class Transform : DependencyObject { }

    public class ScaleTransform : Transform
    {
        /// <summary>
        /// Both scales start at 0 here, while Silverlight's ScaleTransform starts at 1.
        /// </summary>
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>Animates nothing.</summary>
    public class Storyboard : DependencyObject
    {
        public void Begin() { }
    }
}

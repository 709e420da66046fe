// Stand-in of the Silverlight runtime, not Silverlight itself: the keyboard and mouse input types
// that the game calls. The host delivers the input (see Plugin).
using System.Collections.ObjectModel;

namespace System.Windows.Input
{
    public enum Key { Left, Right }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }

    /// <summary>With no layout, a position is the same relative to any element.</summary>
    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point position;

        public StylusDevice StylusDevice { get { return new StylusDevice { position = position }; } }

        public Point GetPosition(UIElement relativeTo) { return position; }
    }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public class StylusDevice
    {
        internal Point position;

        public StylusPointCollection GetStylusPoints(UIElement relativeTo)
        {
            return new StylusPointCollection { new StylusPoint { X = position.X, Y = position.Y } };
        }
    }

    public struct StylusPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class StylusPointCollection : Collection<StylusPoint> { }
}

// Stand-in of the Silverlight runtime, not Silverlight itself: the part that the browser plug-in
// played, called by the host program and the tests. It starts the application, runs frames and
// hands input to the elements; an exception out of a handler goes to Application.UnhandledException.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace System.Windows
{
    public static class Plugin
    {
        public static readonly SilverlightHost Host = new SilverlightHost();

        /// <summary>Starts afresh on this thread: the page address, a new dispatcher as the thread's
        /// SynchronizationContext, no Rendering handler; then creates the application and raises Startup.</summary>
        public static Application Start(Uri source, Func<Application> create)
        {
            Host.Source = source;
            CompositionTarget.Reset();
            Deployment.Current = new Deployment();
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
            Application application = create();
            Run(application.OnStartup);
            return application;
        }

        /// <summary>One frame: the dispatcher's queue, then CompositionTarget.Rendering.</summary>
        public static void Frame()
        {
            Deployment.Current.Dispatcher.Run();
            Run(CompositionTarget.Raise);
        }

        public static void Exit() { Run(Application.Current.OnExit); }

        public static void Click(Button button) { Run(button.OnClick); }

        /// <summary>A key goes down or up on RootVisual.</summary>
        public static void Key(Key key, bool down) { Run(() => Application.Current.RootVisual.RaiseKey(key, down)); }

        /// <summary>The pointer moves to the position and presses the left button on the current screen,
        /// the content of RootVisual.</summary>
        public static void Mouse(Point position)
        {
            Run(() => ((UserControl)Application.Current.RootVisual).Content.RaiseMouse(position));
        }

        public static void Run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception exception)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(exception);
                Application.Current.OnUnhandledException(e);
                if (!e.Handled) throw;
            }
        }

        /// <summary>Every visible element under RootVisual, with its depth.</summary>
        public static IEnumerable<(FrameworkElement Element, int Depth)> Visible()
        {
            return Visible((FrameworkElement)Application.Current.RootVisual, 0);
        }

        private static IEnumerable<(FrameworkElement Element, int Depth)> Visible(FrameworkElement element, int depth)
        {
            if (element.Visibility != Visibility.Visible) return Enumerable.Empty<(FrameworkElement, int)>();
            return new[] { (element, depth) }.Concat(element.TreeChildren().SelectMany(child => Visible(child, depth + 1)));
        }

        public static FrameworkElement Find(string name)
        {
            return Visible().Select(v => v.Element).FirstOrDefault(e => e.Name == name)
                ?? throw new ArgumentException("No visible element is named " + name + ".");
        }
    }
}

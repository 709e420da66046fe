// Stand-in of the Silverlight runtime, not Silverlight itself: the browser bridge, the dispatcher
// and the plug-in's host settings. No browser: script text goes to the host's output.
using System.Collections.Concurrent;
using System.Net;
using System.Threading;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        internal HtmlWindow() { }

        public object Eval(string code)
        {
            Console.WriteLine(code);
            return null;
        }
    }

    public static class HttpUtility
    {
        public static string UrlEncode(string s) { return WebUtility.UrlEncode(s); }

        public static string UrlDecode(string s) { return WebUtility.UrlDecode(s); }
    }
}

namespace System.Windows.Threading
{
    /// <summary>The queue of work for the host's thread, which runs it between frames; it is also that
    /// thread's SynchronizationContext, so asynchronous completions arrive there.</summary>
    public class Dispatcher : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public void BeginInvoke(Action a) { queue.Enqueue(a); }

        public override void Post(SendOrPostCallback d, object state) { BeginInvoke(() => d(state)); }

        internal void Run()
        {
            while (queue.TryDequeue(out var a)) Plugin.Run(a);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Uri Source { get; internal set; }
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public int MaxFrameRate { get; set; } = 60;
    }
}

// The start: a stand-in of the browser's Silverlight plug-in, doing its part and no more. It gives
// the game its page address, creates App, raises Startup and runs frames at Host.Settings.MaxFrameRate,
// with the typed commands below run between frames on the same thread:
//   show | click NAME | type NAME TEXT | key KEY down|up | mouse X Y | quit (also the end of input)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

var source = new Uri(args.Length > 0 ? args[0] : "http://localhost:8080/ClientBin/MoriyaNoGolf.xap");
// Paths such as Def/StageData.xml resolve inside the application, as in its XAP.
Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(MoriyaNoGolf.App).Assembly.Location));
var lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) lines.Add(line);
    lines.Add("quit");
}) { IsBackground = true }.Start();

Plugin.Start(source, () => new MoriyaNoGolf.App());
var clock = Stopwatch.StartNew();
double due = 0;
while (true)
{
    while (lines.TryTake(out var line))
    {
        try
        {
            if (!Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries))) { Plugin.Exit(); return; }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e.Message);
        }
    }
    Plugin.Frame();
    due += 1000.0 / Plugin.Host.Settings.MaxFrameRate;
    int wait = (int)(due - clock.ElapsedMilliseconds);
    if (wait > 0) Thread.Sleep(wait);
}

static bool Run(string[] words)
{
    switch (words.FirstOrDefault())
    {
        case null: break;
        case "show": Show(); break;
        case "click": Plugin.Click((Button)Plugin.Find(words[1])); break;
        case "type": ((TextBox)Plugin.Find(words[1])).Text = words.Length > 2 ? words[2] : ""; break;
        case "key": Plugin.Key(Enum.Parse<Key>(words[1]), words[2] == "down"); break;
        case "mouse": Plugin.Mouse(new Point(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture))); break;
        case "quit": return false;
        default: Console.WriteLine("Commands: show, click NAME, type NAME TEXT, key KEY down|up, mouse X Y, quit"); break;
    }
    return true;
}

static void Show()
{
    foreach (var (element, depth) in Plugin.Visible())
    {
        string line = (new string(' ', 2 * depth) + element.GetType().Name + " " + element.Name).TrimEnd();
        if (element.GetValue(Canvas.LeftProperty) is double left)
        {
            line += string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", left, element.GetValue(Canvas.TopProperty));
        }
        object text = element switch { TextBlock t => t.Text, TextBox t => t.Text, ContentControl c => c.Content, _ => null };
        if (text != null) line += " \"" + text + "\"";
        if (element is Control control && !control.IsEnabled) line += " disabled";
        Console.WriteLine(line);
        if (element is DataGrid grid && grid.ItemsSource != null)
        {
            foreach (var row in grid.ItemsSource)
            {
                Console.WriteLine(new string(' ', 2 * depth + 2) + "| " + string.Join(" | ", row.GetType().GetProperties().Select(p => p.GetValue(row))));
            }
        }
    }
}

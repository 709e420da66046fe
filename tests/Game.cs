/*
 * Test helpers that start the game as the host would and then drive it by element name. Start
 * clears the stored high score in isolated storage, optionally writes a new one, and launches a
 * fresh App through Plugin, so every other helper relies on Start having run first. Play,
 * PlayToEnd, Frames and Until advance frames. Find, Shows and Click reach elements, and Output
 * captures what the game writes to the console. Tests run one at a time because they all share the
 * running App, isolated storage, the process-wide console and GameScreen.Instance.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MoriyaNoGolf.Tests
{
    /// <summary>Starts the game as the host does, with a given stored high score, and runs its frames.</summary>
    static class Game
    {
        public static void Start(string storedHighScore = null, Uri source = null)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // The old file is deleted first, so Start() with no argument always begins with no
                // stored score at all.
                if (store.FileExists(HighScore._fileName)) store.DeleteFile(HighScore._fileName);
                if (storedHighScore != null)
                {
                    // The raw text is written unchanged, so tests can store a value that is not a
                    // number.
                    using (var writer = new StreamWriter(store.CreateFile(HighScore._fileName))) writer.WriteLine(storedHighScore);
                }
            }
            // The factory hands Plugin a new App on each start, so nothing carries over between
            // starts except the stored file.
            Plugin.Start(source ?? new Uri("http://localhost:1/ClientBin/MoriyaNoGolf.xap"), () => new App());
        }

        public static GameScreen Play()
        {
            Start();
            Click("StartButton");
            return GameScreen.Instance;
        }

        /// <summary>Runs to 0:00.00, sets the final score, then the 60 frames before GameOver.</summary>
        public static void PlayToEnd(int score)
        {
            // The loop stops after 8000 frames even if the clock never reads zero. The score is
            // set only after the clock has stopped, so no later landing changes it before game
            // over.
            for (int i = 0; i < 8000 && Find<TextBlock>("TimeText").Text != "0:00.00"; i++) Plugin.Frame();
            GameScreen.Instance.score = score;
            Frames(60);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Plugin.Frame();
        }

        /// <summary>Runs frames until the condition holds, as a web answer takes real time.</summary>
        public static void Until(Func<bool> condition)
        {
            // This polls at most 500 times with a 10 ms sleep each time, about five seconds,
            // before the final assertion fails.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Plugin.Frame();
                Thread.Sleep(10);
            }
            Xunit.Assert.True(condition());
        }

        public static T Find<T>(string name) where T : FrameworkElement { return (T)Plugin.Find(name); }

        public static bool Shows(string name) { return Plugin.Visible().Any(v => v.Element.Name == name); }

        public static void Click(string name) { Plugin.Click(Find<Button>(name)); }

        /// <summary>
        /// Console.SetOut is process-wide and stays in effect until the next call, so output
        /// written after this point by any code ends up here.
        /// </summary>
        public static StringWriter Output()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            return output;
        }
    }
}

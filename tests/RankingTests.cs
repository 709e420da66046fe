/*
 * Runs the game's Ranking client and its title and game-over forms against an HTTP listener that
 * RankingServer starts on a free loopback port. Each test instance builds its own listener and a
 * source URI on that port, and Dispose closes the listener. Answer wraps a single client request:
 * it hooks both result events, sends the request and polls frames until one of the events fires.
 * The tests cover listing scores, posting a name from the game-over form, a post to a closed
 * server, and answers that the client reports through RankingError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GameHelper;
using Xunit;

namespace MoriyaNoGolf.Tests
{
    /// <summary>The ranking client and its forms against the ranking.cgi stand-in on a free loopback port.</summary>
    public class RankingTests : IDisposable
    {
        private readonly HttpListener server;
        private readonly Uri source;

        public RankingTests()
        {
            int port = FreePort();
            server = RankingServer.Start(port);
            source = new Uri("http://localhost:" + port + "/ClientBin/MoriyaNoGolf.xap");
        }

        public void Dispose() { server.Close(); }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port. The listener is stopped right
            // away so that RankingServer can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>What GameScreen does with a new high score at the end of a game.</summary>
        private static void ShowGameOver(int score)
        {
            // The cast relies on Game.Start having set the PageSwitcher as the root visual.
            var switcher = (PageSwitcher)Application.Current.RootVisual;
            // IsNewHighScore set to true makes the game-over page show the name form that these
            // tests fill in.
            switcher.Navigate(new GameOver(switcher) { Score = score, IsNewHighScore = true });
        }

        private static string[] Rows()
        {
            var rows = (IEnumerable<RankingData>)Game.Find<DataGrid>("DataGridRanking").ItemsSource;
            // Each row uses the score as the list displays it, with grouped digits, so a post of
            // "123456" appears as "1 123,456 …".
            return rows.Select(r => r.Rank + " " + r.Score + " " + r.Name).ToArray();
        }

        private static (string Error, List<RankingData> Data) Answer(Action<Ranking> request)
        {
            var ranking = new Ranking();
            string error = null;
            List<RankingData> data = null;
            // Whichever event fires first sets its variable, and Until stops as soon as either is
            // set, so usually only one of the two returned values is filled.
            ranking.RankingError += (sender, e) => error = e.Error;
            ranking.RankingReceive += (sender, e) => data = e.data;
            request(ranking);
            Game.Until(() => error != null || data != null);
            return (error, data);
        }

        [Fact]
        public void TitleShowsTheRankingList()
        {
            Game.Start(source: source);
            // The scores are posted straight through the client before the list is opened, so the
            // list must show them ranked with the higher score first.
            Answer(r => r.PostScore("Zoë Ann", "123456"));
            Answer(r => r.PostScore("Bob", "98765"));

            var output = Game.Output();
            Game.Click("HighScoreButton");
            Game.Click("HighScoreButton");
            Game.Until(() => Game.Shows("DataGridRanking") && Game.Find<DataGrid>("DataGridRanking").ItemsSource != null);
            Assert.Equal(new[] { "1 123,456 Zoë Ann", "2 98,765 Bob" }, Rows());
            // An empty capture shows that nothing, including any error text, was written while the
            // list was fetched.
            Assert.Empty(output.ToString());

            Game.Click("ButtonClose");
            Assert.False(Game.Shows("DataGridRanking"));
        }

        [Fact]
        public void NewHighScoreIsPostedWithAName()
        {
            Game.Start(source: source);
            ShowGameOver(150000);
            var output = Game.Output();
            // With an empty name the form writes its prompt to the console and leaves Submit
            // enabled.
            Game.Click("BtnSubmit");
            Assert.Equal("Input your name.", output.ToString().Trim());
            Assert.True(Game.Find<Button>("BtnSubmit").IsEnabled);

            Game.Find<TextBox>("TextName").Text = "Alice";
            Game.Click("BtnSubmit");
            Game.Until(() => Game.Shows("DataGridRanking"));
            Assert.Equal(new[] { "1 150,000 Alice" }, Rows());

            // A second, higher post takes rank 1 and pushes the earlier entry down to rank 2.
            ShowGameOver(200000);
            Game.Find<TextBox>("TextName").Text = "Carol";
            Game.Click("BtnSubmit");
            Game.Until(() => Game.Shows("DataGridRanking"));
            Assert.Equal(new[] { "1 200,000 Carol", "2 150,000 Alice" }, Rows());
        }

        [Fact]
        public void FailedPostingShowsItsErrorAndEnablesSubmitAgain()
        {
            // Closing the server before the game starts makes the post fail. Submit stays disabled
            // while the request is pending and is enabled again once the WebException text has
            // been written.
            server.Close();
            Game.Start(source: source);
            ShowGameOver(150000);
            var output = Game.Output();
            Game.Find<TextBox>("TextName").Text = "Alice";
            Game.Click("BtnSubmit");
            Assert.False(Game.Find<Button>("BtnSubmit").IsEnabled);
            Game.Until(() => Game.Find<Button>("BtnSubmit").IsEnabled);
            Assert.StartsWith("System.Net.WebException", output.ToString());

            // Cancel hides the name form.
            Game.Click("BtnCancel");
            Assert.False(Game.Shows("TextName"));
        }

        [Fact]
        public void RefusedOrUnexpectedAnswersReachRankingError()
        {
            Game.Start(source: source);
            // The server's refusal message reaches RankingError as its text.
            Assert.Equal("The score is not a whole number.", Answer(r => r.PostScore("Bob", "12.5")).Error);
            Assert.Equal("No name.", Answer(r => r.PostScore("", "100")).Error);

            int port = FreePort();
            // This second listener answers exactly one request, because BeginGetContext is called
            // once, and it replies with a body that is not XML.
            var other = new HttpListener();
            other.Prefixes.Add("http://localhost:" + port + "/");
            other.Start();
            other.BeginGetContext(result =>
            {
                var context = other.EndGetContext(result);
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("not xml"));
                context.Response.Close();
            }, null);
            // Restarting with a source on the other port makes the next request go to that
            // listener, and the parse failure shows up as an XmlException in RankingError.
            Game.Start(source: new Uri("http://localhost:" + port + "/ClientBin/MoriyaNoGolf.xap"));
            Assert.StartsWith("System.Xml.XmlException", Answer(r => r.GetScore()).Error);
            other.Close();
        }
    }
}

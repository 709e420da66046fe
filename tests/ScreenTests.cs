/*
 * Drives the title, play and game-over screens through the Game helpers and checks what they show
 * and what they store. Several tests reach into GameScreen.Instance to add balls or set the score
 * directly. They then run frames so that the screen's own per-frame logic moves, scores and
 * displays the results. Every test begins with Game.Start, so the stored high score is reset
 * first.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MoriyaNoGolf.Model.Characters;
using Xunit;

namespace MoriyaNoGolf.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void TitleShowsTheStoredHighScore()
        {
            Game.Start();
            // With no stored file the title falls back to showing 100,000.
            Assert.Equal("100,000", Game.Find<TextBlock>("TextBlockHighScore").Text);
            Assert.True(Game.Shows("StartButton") && Game.Shows("HighScoreButton"));

            // The stored text is displayed as it is.
            Game.Start("123,456");
            Assert.Equal("123,456", Game.Find<TextBlock>("TextBlockHighScore").Text);
        }

        [Fact]
        public void StartedGameThrowsBallsScoresAndCountsDown()
        {
            GameScreen screen = Game.Play();
            // After 61 frames both characters stand at their start positions, two balls are in
            // play, a MediaElement is visible and the clock has moved one step.
            Game.Frames(61);
            Assert.Equal(new[] { 120.0, 470.0 }, screen.InstancesKanaSuwa.Select(k => k.position.X));
            Assert.Equal(2, screen.InstancesBall.Count);
            Assert.Contains(Plugin.Visible(), v => v.Element is MediaElement);
            Assert.Equal("1:59.99", Game.Find<TextBlock>("TimeText").Text);

            // The loop waits up to 1000 frames for a popup to appear, then checks that the popup
            // is gone within 45 frames.
            for (int i = 0; i < 1000 && !Game.Shows("TextPoint"); i++) Plugin.Frame();
            Assert.Matches(@"^-?\d+ Point!$", Game.Find<TextBlock>("TextPoint").Text);
            Game.Frames(45);
            Assert.False(Game.Shows("TextPoint"));
        }

        [Fact]
        public void LandingScoresByDistanceFromCentreAndOwner()
        {
            GameScreen screen = Game.Play();
            Game.Frames(60);
            // Each ball starts at y = -1, so it lands on the next frame. As asserted, x = -19.9
            // scores 500, 20 scores 200, -99 scores 100, 100 and 399 score 50 each, and 400 adds
            // no popup.
            foreach (var x in new[] { -19.9, 20, -99, 100, 399, 400 })
            {
                screen.InstancesBall.Add(new Ball { x = x, y = -1, z = 1, owner = Ball.Owner.Suwako });
            }
            // A Kanako ball at the centre costs 500, so the popups sum to 400 and the display
            // reads 100,400.
            screen.InstancesBall.Add(new Ball { x = 0, y = -1, z = 1, owner = Ball.Owner.Kanako });
            Game.Frames(1);

            Assert.Equal("100,400", Game.Find<TextBlock>("ScoreText").Text);
            var popups = Plugin.Visible().Select(v => v.Element).OfType<TextBlock>().Where(t => t.Name == "TextPoint").Select(t => t.Text);
            Assert.Equal(new[] { "500 Point!", "200 Point!", "100 Point!", "50 Point!", "50 Point!", "-500 Point!" }, popups);
            // Every ball that landed has been removed from the list.
            Assert.DoesNotContain(screen.InstancesBall, b => b.y < 0);
        }

        [Fact]
        public void HeldKeyBlowsTheWindAndLightsTheMeter()
        {
            GameScreen screen = Game.Play();
            Game.Frames(60);
            var ball = new Ball { y = 1, z = 1 };
            screen.InstancesBall.Add(ball);
            // Lit lists the visible meter segments, leaving out the centre Rect0.
            string[] Lit() => Plugin.Visible().Select(v => v.Element.Name).Where(n => n != null && n.StartsWith("Rect") && n != "Rect0").ToArray();

            Plugin.Key(Key.Left, true);
            Game.Frames(40);
            // Holding Left for 40 frames lights all seven left segments in order and sets dx to
            // -0.7, which pushes the ball past x = -20.
            Assert.Equal(new[] { "RectN7", "RectN6", "RectN5", "RectN4", "RectN3", "RectN2", "RectN1" }, Lit());
            Assert.Equal(-0.7, ball.dx);
            Assert.True(ball.x < -20);

            Plugin.Key(Key.Left, false);
            // After release, 80 frames are enough for every segment to go dark.
            Game.Frames(80);
            Assert.Empty(Lit());

            Plugin.Key(Key.Right, true);
            Game.Frames(40);
            Assert.Equal(new[] { "RectP1", "RectP2", "RectP3", "RectP4", "RectP5", "RectP6", "RectP7" }, Lit());
        }

        [Fact]
        public void GameOverStoresOnlyAHigherScore()
        {
            Game.Start();
            Game.Click("StartButton");
            // A score above the stored value is saved with grouped digits, while TextBlockScore on
            // the form shows the raw number.
            Game.PlayToEnd(123456);
            Assert.Equal("123,456", Game.Find<TextBlock>("ScoreText").Text);
            Assert.Equal("123456", Game.Find<TextBlock>("TextBlockScore").Text);
            Assert.False(Game.Shows("GameOver01Image"));
            Assert.Equal("123,456", HighScore.ReadHighScore());

            Game.Click("BtnToTitle");
            Assert.Equal("123,456", Game.Find<TextBlock>("TextBlockHighScore").Text);
            Game.Click("StartButton");
            // A lower score shows the game-over image instead of the name form and leaves the
            // stored value unchanged.
            Game.PlayToEnd(99000);
            Assert.False(Game.Shows("TextBlockScore"));
            Assert.True(Game.Shows("GameOver01Image"));
            Assert.Equal("123,456", HighScore.ReadHighScore());

            // The mouse at (10, 10) brings back the title from this game-over screen.
            Plugin.Mouse(new Point(10, 10));
            Assert.True(Game.Shows("TextBlockHighScore"));
            Game.Click("StartButton");
            // A negative score is not stored either.
            Game.PlayToEnd(-500);
            Assert.False(Game.Shows("TextBlockScore"));
            Assert.Equal("123,456", HighScore.ReadHighScore());
        }

        [Fact]
        public void UnhandledExceptionIsReportedToThePage()
        {
            // A stored value that is not a number makes the end-of-game comparison throw. The
            // extra frame lets the error reach the handler that writes the script error text to
            // the console.
            Game.Start("not a number");
            var output = Game.Output();
            Game.Click("StartButton");
            Game.PlayToEnd(5);
            Game.Frames(1);
            Assert.Contains("throw new Error(\"Unhandled Error in Silverlight 2 Application", output.ToString());
        }
    }
}

/*
 * Title screen that shows the stored high score and offers buttons to start a game or fetch the
 * online ranking into an embedded panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;

namespace MoriyaNoGolf
{
    public partial class Title : UserControl
    {
        public Title()
        {
            InitializeComponent();

            //ハイスコアを表示
            this.TextBlockHighScore.Text = HighScore._highestScore;
            this.StartButton.Focus();

        }

        //自分の親ページクラスにアクセスしてゲーム画面に切り替える。
        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            BeToGame();
        }

        private void BeToGame()
        {
            // Depends on the title being hosted directly in a PageSwitcher, which also goes into
            // the new GameScreen.
            PageSwitcher m = this.Parent as PageSwitcher;
            GameScreen next = new GameScreen(m);
            m.Navigate(next);
        }
            
        private void HighScoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The panel makes itself visible and fills its grid once the ranking reply arrives.
            this.HighScoreControl.GetHighScore();
        }

    }
}

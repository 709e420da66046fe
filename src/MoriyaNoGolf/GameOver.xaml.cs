/*
 * Screen shown at game end, with the final score and a way back to the title. The caller sets
 * Score, IsAllClear and IsNewHighScore, and the Loaded handler reads the two flags to pick which
 * images and controls to show. A click anywhere on the control and the title button both replace
 * this screen with a new Title through the parent PageSwitcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Browser;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO.IsolatedStorage;
using static GameHelper.Random;
using System.Globalization;

namespace MoriyaNoGolf
{
    /// <summary>
    /// GameOver.xamlはユーザーコントロールクラスです。
    /// ScreenGameオーバー時に使用する
    /// (Header File)
    /// </summary>
    public partial class GameOver : UserControl
    {

        public bool IsAllClear;
        public bool IsNewHighScore;


        public GameOver(FrameworkElement parent)
        {
            InitializeComponent();
            this.BtnToTitle.Focus();
        }

        private int score = 0;
        public int Score
        {
            set
            {
                score = value;
                // Shows the score with invariant digit grouping, for example 12345 as "12,345".
                this.ScoreText.Text = value.ToString("N0", CultureInfo.InvariantCulture);
            }
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Depends on being hosted directly in a PageSwitcher; any other parent leaves p null.
            PageSwitcher p = this.Parent as PageSwitcher;
            Title next = new Title();
            p.Navigate(next);
        }

        private void BtnToTitle_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher p = this.Parent as PageSwitcher;
            Title next = new Title();
            p.Navigate(next);
        }

        /// <summary>
        /// Both flags are read only when the control loads, so they must be set before it enters
        /// the visual tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAllClear)
            {
                GameOver01Image.Visibility = Visibility.Collapsed;
            }

            if (IsNewHighScore)
            {
                this.HighScoreControl.Visibility = Visibility.Visible;
                // Passes the plain number, not the grouped text, because the form posts it and the
                // ranking parser expects bare digits.
                this.HighScoreControl.Score = score.ToString();
            }
        }
    }
}

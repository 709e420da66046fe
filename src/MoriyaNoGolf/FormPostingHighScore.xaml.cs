/*
 * Panel that submits the player's name and score to the ranking service and shows the returned
 * ranking in a grid. It owns its own Ranking instance and hooks up the error and receive handlers
 * in the constructor. A successful post and a fetch through GetHighScore both end in receive,
 * which fills DataGridRanking and switches from the posting canvas to the result view.
 */
using System.Windows;
using System.Windows.Controls;
using GameHelper;

namespace MoriyaNoGolf
{
    public partial class FormPostingHighScore : UserControl
    {
        Ranking ranking = new Ranking();

        /// <summary>
        /// Kept unformatted because it is sent as is in the POST body.
        /// </summary>
        string score;

        public FormPostingHighScore()
        {
            InitializeComponent();
            ranking.RankingError   += new Ranking.RankingErrorHandler(error);
            ranking.RankingReceive += new Ranking.RankingReceiveHandler(receive);

            // Only the posting canvas shows at first; the result view appears once data arrives or
            // a fetch starts.
            this.Result.Visibility = Visibility.Collapsed;
        }

        /// <summary>スコアをセットするプロパティ</summary>
        public string Score
        {
            set
            {
                score = value;
                this.TextBlockScore.Text = value;
            }
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is refused before any request is made.
            if (TextName.Text == "")
            {
                MessageBox.Show("Input your name.");
                return;
            }

            ranking.PostScore(TextName.Text, score);
            // Disabled so a second click can't post twice; only the error handler turns it back
            // on.
            BtnSubmit.IsEnabled = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancels a request that is still running; the error handler then shows "canceled" and
            // re-enables the submit button.
            ranking.Cancel();
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// ランキング情報取得を開始する。
        /// </summary>
        public void GetHighScore()
        {
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Visible;

            // The fetch is asynchronous; the grid fills later in receive, or a message box appears
            // from error.
            ranking.GetScore();

            this.Visibility = Visibility.Visible;
        }

        void error(object sender, RankingErrorEventArgs e)
        {
            MessageBox.Show(e.Error);
            // Lets the user retry a failed post.
            BtnSubmit.IsEnabled = true;
        }

        void receive(object sender, RankingReceiveEventArgs e)
        {
            // The list is bound as is, with Score already formatted with digit separators.
            this.DataGridRanking.ItemsSource = e.data;
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Visible;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            PostingCanvas.Visibility = Visibility.Collapsed;
            Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }
    }
}

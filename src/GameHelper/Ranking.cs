/*
 * Talks to a ranking CGI on the host the application was served from, by sending POST bodies and
 * parsing the XML reply. PostScore and GetScore share one WebClient, and the IsPosting flag lets
 * only one request run at a time. client_UploadStringCompleted clears that flag and turns the
 * reply into an error or a ranking list. It reports that outcome through OnError or OnReceive,
 * which call the RankingError or RankingReceive delegates if a caller has attached them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Controls;
using System.Windows;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Media.Animation;
using System.Globalization;
using System.Windows.Browser;

namespace GameHelper
{
    /// <summary>Rankingクラスで処理に失敗した時に投げられるイベントの引数です。
    /// Errorプロパティにエラー内容がセットされています。</summary>
    public class RankingErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Holds "canceled", the full text of a transport or parsing exception, or the resultcode
        /// the server sent back.
        /// </summary>
        public string Error;
    }

    /// <summary>Rankingクラスで処理が成功して値が取れた時に投げられるイベントの引数です。
    /// dataにランキング情報がセットされています。</summary>
    public class RankingReceiveEventArgs : EventArgs
    {
        /// <summary>取れた値</summary>
        public List<RankingData> data;
    }

    /// <summary>ランキング情報格納クラス</summary>
    public class RankingData
    {
        /// <summary>ランキング</summary>
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        /// <summary>スコア</summary>
        public string Score
        {
            get { return _Score; }
            set { _Score = value; }
        }
        /// <summary>誰</summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>日付</summary>
        public string date;

        /// <summary>ホスト（IPアドレス）</summary>
        public string host; 

        /// <summary>ランキング</summary>
        private int _Rank;

        /// <summary>スコア</summary>
        private string _Score;

        /// <summary>誰</summary>
        private string  _Name;
    }

    /// <summary>RankingCGIの結果を格納するクラス</summary>
    public class Result
    {
        /// <summary>resultcode要素で返される結果を格納する。</summary>
        public string resultcode;
    }
    
    /// <summary>ランキングCGIにPOSTで要求を送り、結果をXMLで受け取るクラス</summary>
    public class Ranking
    {
        /// <summary>ランキング取得に失敗した時に投げられます</summary>
        /// <param name="sender">送り主</param>
        /// <param name="e">引数</param>
        public delegate void RankingErrorHandler(object sender, RankingErrorEventArgs e);

        /// <summary>ランキング取得に成功した時に投げられます</summary>
        /// <param name="sender">送り主</param>
        /// <param name="e">引数</param>
        public delegate void RankingReceiveHandler(object sender, RankingReceiveEventArgs e);

        /// <summary>
        /// Used as a relative URI, so it resolves against the client's BaseAddress, not the page
        /// address.
        /// </summary>
        private string cginame = "ranking.cgi";

        /// <summary>
        /// Shared by both request kinds; a WebClient runs one async operation at a time, which is
        /// why IsPosting gates every call.
        /// </summary>
        private WebClient client = new WebClient();

        /// <summary>ランキングCGIにアクセスしているかどうか</summary>
        bool IsPosting;

        /// <summary>エラー発生時に呼ばれるハンドラ</summary>
        public RankingErrorHandler RankingError;

        /// <summary>受信時に呼ばれるハンドラ</summary>
        public RankingReceiveHandler RankingReceive;

        /// <summary>コンストラクタ</summary>
        public Ranking()
        {
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
            // Sets the application's source URI as the base, so a relative cginame such as
            // "ranking.cgi" resolves next to the application file.
            client.BaseAddress = Application.Current.Host.Source.ToString();
        }

        /// <summary>読み込むCGIファイル名</summary>
        public string CgiName
        {
            get { return cginame; }
            set { cginame = value; }
        }

        /// <summary>ランキングに名前とスコアを登録する。</summary>
        /// <param name="name">参加者名</param>
        /// <param name="score">スコア</param>
        public void PostScore(string name,string score)
        {
            // A call made while a request is running is dropped silently, with no event raised.
            if (IsPosting) return;
            IsPosting = true;
            // The name is URL-encoded but the score goes in as is, so the score must already be
            // URL-safe text such as plain digits.
            string param = string.Format("name={0}&score={1}&mode=regist&hoge=RANKING_TOKEN_PLACEHOLDER", HttpUtility.UrlEncode(name), score);
            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", param);
        }

        /// <summary>ランキングを取得する。</summary>
        public void GetScore()
        {
            if (IsPosting) return;
            IsPosting = true;
            string param = string.Format("hoge=RANKING_TOKEN_PLACEHOLDER");
            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", param);
        }

        /// <summary>現在アクセスを試みているランキングのリクエストの取消しを試みる。</summary>
        public void Cancel()
        {
            // If a request is running, the completed handler then fires with Cancelled set and
            // reports "canceled" through OnError.
            client.CancelAsync();
        }

        /// <summary>ランキング操作の結果が聞ける時に発生</summary>
        void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Cleared before anything else, so every outcome, including cancel and errors, lets
            // the next PostScore or GetScore through.
            IsPosting = false;
            if (e.Cancelled)
            {
                OnError("canceled");
                return;
            }
            else if (e.Error != null)
            {
                OnError(e.Error.ToString());
                return;
            }

            try
            {
                // Malformed XML throws here, and the catch below reports it as an error.
                XDocument xDoc = XDocument.Parse(e.Result);

                // Collects the text of every result element; the reply counts as a success only
                // when there is exactly one and it reads "OK".
                var result = xDoc.Descendants("result").Select(result_element => new Result
                {
                    resultcode = result_element.Value
                }).ToList();

                // Rank counter captured by the lazy Select below and incremented per element, so
                // ranks follow document order: the first ranking element gets 1, the second 2, and
                // so on.
                int temprank = 1;

                if (result.Count() == 1 && result[0].resultcode == "OK")
                {
                    // Score is parsed as an unsigned integer and regrouped with invariant
                    // separators, for example "1234567" becomes "1,234,567". A missing, negative
                    // or non-numeric score throws and lands in the catch.
                    var rankings = xDoc.Descendants("ranking").
                        Select(ranking_element => new RankingData
                        {
                            Rank = temprank++,
                            date = (string)ranking_element.Attribute("date"),
                            Name = HttpUtility.UrlDecode((string)ranking_element.Attribute("name")),
                            Score = UInt32.Parse((string)ranking_element.Attribute("score")).ToString("N0", CultureInfo.InvariantCulture),
                            host = (string)ranking_element.Attribute("host")
                        });

                    // The query runs only here, once, so each element gets exactly one rank
                    // number.
                    List<RankingData> data = rankings.ToList<RankingData>();

                    OnReceive(data);
                }
                else if (result[0].resultcode != "OK")
                {
                    // With no result element at all, result[0] throws, and the catch reports it
                    // instead of reaching this line.
                    OnError(result[0].resultcode);
                }
                else
                {
                    // Reached when several result elements exist and the first is "OK"; the caller
                    // then receives an empty list.
                    OnReceive(new List<RankingData>());
                }
            }
            catch (Exception exp)
            {
                // Any exception during parsing is passed on as text through the error event, not
                // rethrown.
                OnError(exp.ToString());
            }
        }

        /// <summary>エラー発生時のイベント</summary>
        /// <param name="error">エラーメッセージ</param>
        protected void OnError(string error)
        {
            // With no handler attached, the error is dropped.
            if (RankingError != null)
            {
                RankingErrorEventArgs e = new RankingErrorEventArgs();
                e.Error = error;
                RankingError(this, e);
            }
        }

        /// <summary>受信時のイベント</summary>
        /// <param name="rankingdata">ランキング情報</param>
        protected void OnReceive(List<RankingData> rankingdata)
        {
            // With no handler attached, the received list is dropped.
            if (RankingReceive != null)
            {
                RankingReceiveEventArgs e = new RankingReceiveEventArgs();
                e.data = rankingdata;
                RankingReceive(this, e);
            }
        }
    }
}

/*
 * Starts the application. The constructor hooks the lifetime events, loads the high score, caps
 * rendering at 60 frames a second and builds the XAML, and Startup shows a PageSwitcher as the
 * root. Unhandled exceptions, when no debugger is attached, are marked handled and reported later
 * on the dispatcher by throwing a JavaScript Error in the hosting page.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Diagnostics;

namespace MoriyaNoGolf
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            // ハイスコアを読み込む
            HighScore.ReadHighScore();
            this.Host.Settings.MaxFrameRate = 60;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {

            // アプリケーション自身のルートElementは、ページを切り替えるクラスをセットしてください。
            this.RootVisual = new PageSwitcher();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }
        
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // デバッガが接続されていない時に、HTMLDomにErrorを書き出してきます
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Doubling backslashes, turning double quotes into single quotes and turning CRLF
                // into \n keeps the message inside the JavaScript string literal built below.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n");

                // HTML の Dom から JavaScript実行
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}

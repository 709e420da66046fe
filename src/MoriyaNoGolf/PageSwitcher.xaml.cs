/*
 * Shows one page at a time as its content, starting with Title when the XAML sets none, and
 * Navigate swaps in the next control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MoriyaNoGolf
{
    public partial class PageSwitcher : UserControl
    {
        public PageSwitcher()
        {
            // 必要なフィールドを初期化します
            InitializeComponent();

            if ( this.Content == null )
            {
                Content = new Title();
            }
        }

        public void Navigate( UserControl next )
        {
            Content = next;
        }
    }
}

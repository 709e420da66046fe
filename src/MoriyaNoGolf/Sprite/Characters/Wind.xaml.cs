/*
 * View for the wind, with no logic beyond loading its XAML.
 */
using System.Windows.Controls;

namespace MoriyaNoGolf.Sprite.Characters
{
    public partial class Wind : UserControl
    {
        public Wind()
        {
            // この呼び出しが必要になります。
            InitializeComponent();
        }
    }
}

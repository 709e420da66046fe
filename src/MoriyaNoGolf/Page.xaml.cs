/*
 * Page control that only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MoriyaNoGolf
{
    public partial class Page : UserControl
    {
        public Page()
        {
            InitializeComponent();
        }
    }
}

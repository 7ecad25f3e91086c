/*
 * Code-behind for a WPF control that only loads its XAML-defined content.
 */
using System.Windows;

namespace Samples
{
    public partial class WelcomeBalloon
    {
        public WelcomeBalloon()
        {
            InitializeComponent();
        }
    }
}

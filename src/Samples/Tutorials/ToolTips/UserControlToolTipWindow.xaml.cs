using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Samples.Tutorials.ToolTips {

    /// <summary>
    /// UserControlToolTipWindow
    /// </summary>
    public partial class UserControlToolTipWindow : Window {

        public UserControlToolTipWindow() {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            MyNotifyIcon.ShowCustomBalloon(new WelcomeBalloon(), PopupAnimation.Slide, 5000);
        }

        protected override void OnClosing(CancelEventArgs e) {
            MyNotifyIcon.Dispose();
            base.OnClosing(e);
        }
    }
}

using System.ComponentModel;
using System.Windows;

namespace Samples.Tutorials.ToolTips {

    /// <summary>
    /// UserControlToolTipWindow
    /// </summary>
    public partial class UserControlToolTipWindow : Window {

        public UserControlToolTipWindow() {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e) {
            MyNotifyIcon.Dispose();
            base.OnClosing(e);
        }
    }
}

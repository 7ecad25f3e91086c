using System.Windows;

namespace EM.Client {

    /// <summary>
    /// AboutWindow
    /// </summary>
    public partial class AboutWindow : Window {

        public AboutWindow() {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}

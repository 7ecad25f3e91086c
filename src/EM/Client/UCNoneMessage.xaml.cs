using System.Windows;
using System.Windows.Controls;

namespace EM.Client {

    /// <summary>
    /// UCNoneMessage
    /// </summary>
    public partial class UCNoneMessage : UserControl {

        public UCNoneMessage() {
            InitializeComponent();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e) {
            this.Visibility = Visibility.Hidden;
        }
    }
}

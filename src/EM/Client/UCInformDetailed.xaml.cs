using System.Windows;
using System.Windows.Controls;

namespace EM.Client {

    /// <summary>
    /// UCInformDetailed
    /// </summary>
    public partial class UCInformDetailed : UserControl {

        public UCInformDetailed() {
            InitializeComponent();
        }

        private void btnReturnDocListByInform_Click(object sender, RoutedEventArgs e) {
            this.Visibility = Visibility.Hidden;
        }
    }
}

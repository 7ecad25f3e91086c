using System.Windows.Controls;

namespace Samples.Tutorials.ToolTips {

    /// <summary>
    /// SimpleUserControl
    /// </summary>
    public partial class SimpleUserControl : UserControl {

        public SimpleUserControl() {
            InitializeComponent();
        }
    }
}

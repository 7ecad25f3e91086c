using System.Windows;

namespace Samples
{
    public partial class FancyPopup
    {
        // Using a DependencyProperty as the backing store for ClickCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ClickCountProperty =
            DependencyProperty.Register("ClickCount", typeof(int), typeof(FancyPopup), new FrameworkPropertyMetadata(0));

        public int ClickCount
        {
            get { return (int)GetValue(ClickCountProperty); }
            set { SetValue(ClickCountProperty, value); }
        }

        public FancyPopup()
        {
            InitializeComponent();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            ClickCount++;
        }
    }
}

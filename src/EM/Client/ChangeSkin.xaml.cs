/*
 * Lets the user pick a main-window skin. Each image's left-click handler passes a fixed image file
 * name to ChangeSkinName, which stores the name in SysConfig, saves it, then has the owning
 * MainWindow apply it. MWindow must be set by whoever opens this view before any image is clicked,
 * because ChangeSkinName uses it without a check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EM.Client
{
    /// <summary>
    /// ChangeSkin.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeSkin
    {
        public MainWindow MWindow { get; set; }
        /// <summary>
        /// One SysConfig instance is held for this view's lifetime and reused by every click.
        /// </summary>
        SysConfig sc = new SysConfig();
        /// <summary>
        /// ChangeSkin構造函數
        /// </summary>
        public ChangeSkin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// ChangeSkinName 主窗体换肤的核心方法，保存实现了换肤
        /// </summary>
        /// <param name="imageName"></param>
        private void ChangeSkinName(string imageName)
        {
            // The name is saved before the main window is told to change, so the choice is already
            // persisted even if applying it throws.
            sc.SkinName = imageName;
            sc.SaveSkin();
            MWindow.ChangeSkin(imageName);

        }
        private void frame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("frame.jpg");
        }

        private void skin_001_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("skin_001.jpg");
        }

        private void skin_002_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("skin_002.jpg");
        }

        private void skin_003_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("skin_003.jpg");
        }

        private void skin_004_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("skin_004.jpg");
        }

        private void skin_005_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSkinName("skin_005.jpg");
        }

    }
}

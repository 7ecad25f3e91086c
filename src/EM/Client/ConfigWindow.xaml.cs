/*
 * Settings dialog for two SysConfig values, "start" and "dictionary". The constructor loads them
 * into the checkboxes and the path text box. OK validates the input and writes both values back.
 * The start setting also adds or removes the per-user Run registry value, which makes Windows
 * launch this executable at logon. Cancel closes without saving anything.
 */
using EM.Client.Cls;
using EM.Client.WcfServiceReference;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EM.Client
{
    /// <summary>
    /// ConfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigWindow : Window
    {
        public ConfigWindow()
        {
            InitializeComponent();
            // Typing into the path is blocked, so the path only changes through the folder browser
            // button.
            txtDictionary.IsEnabled = false;
            SysConfig sysconfig = new SysConfig();
            string element = sysconfig.GetElement("start");
            // Only the exact stored string "true" checks the box; any other value, including an
            // empty one, unchecks it.
            if(element=="true")
                cbStart.IsChecked = true;
            else 
                cbStart.IsChecked = false;
            string dictionary = sysconfig.GetElement("dictionary");
            // An empty stored path means no directory is configured, so the text box and checkbox
            // are left as they are.
            if (dictionary != "")
            {
                txtDictionary.Text = dictionary;
                cbDictionary.IsChecked = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            SysConfig sysconfig = new SysConfig();
            if (cbDictionary.IsChecked==true)
            {
                // A checked box with a blank path returns before anything is saved, and the window
                // stays open.
                if (txtDictionary.Text.Trim() == "")
                {
                    MessageBox.Show("目录不能为空！");
                    return;
                }
                sysconfig.SetElement("dictionary", txtDictionary.Text.Trim());
            }
            else
            {
                // Storing an empty path is what the constructor later reads as "no directory".
                sysconfig.SetElement("dictionary", "");
            }
            // CreateSubKey opens the Run key or creates it if it is missing; the using block
            // disposes the handle after the write or delete.
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                if (cbStart.IsChecked == true)
                {
                    sysconfig.SetElement("start", "true");
                    // The path is wrapped in quotes so that a path containing spaces is still run
                    // as one command.
                    run.SetValue("EM.Client", "\"" + Environment.ProcessPath + "\"");
                }
                else
                {
                    sysconfig.SetElement("start", "false");
                    // Passing false means no exception is raised when the value was never
                    // registered.
                    run.DeleteValue("EM.Client", false);
                }
            }
            this.Close();
        }
        private void btnChangeDictionary_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms .FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog result is ignored; a canceled new dialog leaves SelectedPath empty, so
            // the current text is kept.
            dialog.ShowDialog();
            if (dialog.SelectedPath  != string.Empty)
            {
                txtDictionary.Text = dialog.SelectedPath;
            }
        }

        private void cbDictionary_Checked(object sender, RoutedEventArgs e)
        {
            // The handler tests IsChecked instead of assuming a state, so it gives the right
            // result if it is wired to both Checked and Unchecked.
            if (cbDictionary.IsChecked == true)
            {
                this.btnChangeDictionary.IsEnabled = true;
            }
            else
            {
                this.btnChangeDictionary.IsEnabled = false;
            }
        }
    }
}

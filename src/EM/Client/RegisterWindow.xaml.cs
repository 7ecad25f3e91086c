/*
 * Registers a new account. It validates the email and password fields, checks t_user for an
 * existing fusercode, inserts the user, and stores the auto-login and remember-password choices
 * through SysConfig. When auto-login is checked, it also loads the new row into the static SysUtil
 * session fields and raises OnRegisterLoginChanged; the window then closes with DialogResult true.
 * The login link opens LoginWindow as a child dialog and closes this window if that login
 * succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EM.Client.Cls;
using System.Text.RegularExpressions;
using System.Data;
using EM.Client.Common;

namespace EM.Client
{
    /// <summary>
    /// RegisterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterWindow : Window
    {
        private Log log = new Log();
        public RegisterWindow()
        {
            InitializeComponent();
        }

        private MainWindow mwindow;

        public MainWindow MWindow
        {
            get { return mwindow; }
            set { mwindow = value; }
        }

        public delegate void RegisterLoginChanged();

        /// <summary>
        /// Raised only after an auto-login registration has filled SysUtil; it is not raised when
        /// auto-login is unchecked.
        /// </summary>
        public event RegisterLoginChanged OnRegisterLoginChanged;

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both password boxes are trimmed, so surrounding spaces are dropped before the
            // passwords are compared and stored.
            string email = txtEmail.Text.Trim();
            string pwd = txtPwd.Password.Trim();
            string rpwd = txtConfirmPwd.Password.Trim();
            if (email == "")
            {
                MessageBox.Show("请输入Email！");
                return;
            }
            if (pwd == "")
            {
                MessageBox.Show("请输入密码！");
                return;
            }
            if (rpwd == "")
            {
                MessageBox.Show("请输入确认密码！");
                return;
            }
            if (pwd != rpwd)
            {
                MessageBox.Show("请输入确认密码！");
                return;
            }
            //验证email是否有效
            Regex reg = new Regex("^\\w+([-+. ']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$");
            // Requires word characters, optionally joined by -, +, ., ' or a space, before the @,
            // and a domain with at least one dot-separated part after it.
            if (!reg.IsMatch(email))
            {
                MessageBox.Show("Email格式错误！");
                return;
            }

            // Single quotes are doubled because these values are placed inside quoted SQL literals
            // for GetDataSet and Save.
            string sqlEmail = email.Replace("'", "''");
            string sqlPwd = pwd.Replace("'", "''");
            User user = new User();
            DataSet ds = user.GetDataSet("t_user", "where fusercode = '" + sqlEmail + "'");
            if (ds.Tables[0].Rows.Count > 0)
            {
                MessageBox.Show("Email已经注册过了!");
                return;
            }
            // The column list and the value list are positional pairs, so their orders must match.
            // fupdatetime receives DateTime.Now formatted in the current culture.
            user.Save("fusercode, fpassword,fupdatetime", "'" + sqlEmail + "','" + sqlPwd + "','" + DateTime.Now.ToString() + "'");
            SysConfig sysconfig = new SysConfig();
            if (cbAuto.IsChecked == true && cbAuto.IsChecked != null)
            {
                sysconfig.SetElement("autologin", "true");
                // Re-reads the row just inserted, matching email and password, to get columns such
                // as uid and fnickname. Rows[0] assumes that insert produced a row.
                DataSet _ds = user.GetDataSet("t_user", "where fusercode = '" + sqlEmail + "' and fpassword='" + sqlPwd + "'");
                SysUtil.UserCode = Convert.ToString(_ds.Tables[0].Rows[0]["fusercode"]);
                SysUtil.UserName = Convert.ToString(_ds.Tables[0].Rows[0]["fnickname"]);
                SysUtil.UserId = Convert.ToString(_ds.Tables[0].Rows[0]["uid"]);
                SysUtil.Password = Convert.ToString(_ds.Tables[0].Rows[0]["fpassword"]);
                SysUtil.IsLogin = true;
                if (OnRegisterLoginChanged != null)
                {
                    OnRegisterLoginChanged();
                }
            }
            else
            {
                sysconfig.SetElement("autologin", "false");
            }
            if (cbRember.IsChecked == true && cbRember.IsChecked != null)
            {
                sysconfig.SetElement("remberpassword", "true");
                // Stores the trimmed email as typed, not the quote-doubled form used in the SQL.
                sysconfig.SetElement("loginname", txtEmail.Text.Trim());
            }
            else
            {
                sysconfig.SetElement("remberpassword", "false");
                sysconfig.SetElement("loginname", "");
            }
            // The success message appears only when auto-login was not chosen.
            if (!(cbAuto.IsChecked == true && cbAuto.IsChecked != null))
            {
                MessageBox.Show("注册成功！");
            }
            
            // Setting DialogResult closes this modal window and makes ShowDialog return true to
            // whoever opened it.
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false; 
        }
              

        private void lblLogin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoginWindow loginWindow = new LoginWindow() { Owner=this, MWindow = MWindow };
            // This window closes only when the login dialog returns true; cancelling the login
            // leaves registration open.
            if (loginWindow.ShowDialog() == true)
            {
                this.Close();
            }
        }
    }
}

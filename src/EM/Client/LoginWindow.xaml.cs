/*
 * Login dialog for the main window. The constructor restores the auto-login and remember-password
 * choices from SysConfig, and when remembering it refills the user name and the password found in
 * the local t_user table. btnOK_Click checks the credentials against local data first. If nothing
 * matches, it fetches the user from the WCF service, stores the row locally through
 * MainWindow.InsertOrUpdateData and calls itself again with a null sender, which marks the retry.
 * btnMyPwd_Click follows the same local-then-server path to email the stored password, and MWindow
 * must be set before the dialog is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EM.Client.Cls;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Xml;
using System.Data;
using EM.Client.WcfServiceReference;
using EM.Client.Common;


namespace EM.Client
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public MainWindow MWindow { get; set; }
        /// <summary>
        /// Shared by every handler to record login success or failure.
        /// </summary>
        EM.Client.Cls.Log log = new EM.Client.Cls.Log();
        public LoginWindow()
        {
            InitializeComponent();
            SysConfig sc = new SysConfig();
            //读取配置文件,
            if (sc.GetElement("autologin") == "true")
            {
                // Only the checkbox is restored here; the constructor never attempts a login
                // itself.
                this.cbAutoLogin.IsChecked = true;
            }
            // When remember-password is on, the name comes from the config file but the password
            // is read from the local user table. It stays blank if that user is not stored
            // locally.
            if (sc.GetElement("remberpassword") == "true")
            {
                txtUserName.Text = sc.GetElement("loginname");
                User user = new User();
                DataSet ds = user.GetDataSet("t_user", "where fusercode = '" + SqlEscape(this.txtUserName.Text.Trim()) + "'");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.txtPassword.Password = Convert.ToString(ds.Tables[0].Rows[0]["fpassword"]);
                }
                this.cbRemberPwd.IsChecked = true;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; O'Neil becomes
        /// O''Neil.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value.Replace("'", "''");
        }

        private void btnMyPwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EmailManager em = new EmailManager();
                string usercode = txtUserName.Text.Trim();
                string pwdstr = "";
                // An empty user name skips every lookup and only prompts for one.
                if (!string.IsNullOrEmpty(usercode))
                {
                    EM.Client.Cls.User user = new EM.Client.Cls.User();
                    DataSet ds = user.GetDataSet("t_user", "where fusercode = '" + SqlEscape(this.txtUserName.Text.Trim()) + "'");
                    
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        pwdstr = "你的密码是：" + Convert.ToString(ds.Tables[0].Rows[0]["fpassword"]);
                    }
                    else
                    {
                        //本地db数据没有该用户，则检测服务器数据库
                        TableInfo tableInfo = new TableInfo();
                        XmlNodeList xmlNodeList = tableInfo.GetFieldList("t_user");
                        try
                        {
                            ServiceClient wcf = new ServiceClient();
                            ds = new DataSet();
                            ds = wcf.GetDataSet("t_user", "where fusercode = '" + SqlEscape(this.txtUserName.Text.Trim()) + "'");
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                MWindow.InsertOrUpdateData(ds, "t_user", xmlNodeList, DateTime.Now);
                                // Once the server row is stored locally, the handler reruns itself
                                // so the local branch builds the message and sends it. Returning
                                // here stops this outer call from reaching the send step below a
                                // second time.
                                btnMyPwd_Click(null, null);
                                return;
                            }
                            else
                            {
                                // The default button is No, so pressing Enter does not open
                                // registration.
                                MessageBoxResult result = MessageBox.Show("不存在此用户，请注册！",
                                                                   "注册",
                                                                   MessageBoxButton.YesNo,
                                                                   MessageBoxImage.Question,
                                                                   MessageBoxResult.No);
                                if (result == MessageBoxResult.Yes)
                                {
                                    RegisterWindow rw = new RegisterWindow();
                                    rw.OnRegisterLoginChanged += new RegisterWindow.RegisterLoginChanged(rw_OnRegisterLoginChanged);
                                    rw.Owner = MWindow;
                                    rw.MWindow = MWindow;
                                    rw.ShowDialog();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Save(SysUtil.ip,"系统登录",  "", "", "", "登录", "", "失败", "", SysUtil.UserCode);
                            MessageBox.Show("取回密码失败：" + ex.Message);
                        }
                       
                    }
                    
                    // This block sends mail when the user was found locally or the server returned
                    // rows; when the server reports no such user, the table is empty and nothing
                    // is sent. The sender address is the SMTP user from SysConfig.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        string fromMail = "E宝典财智东方";
                        string title = "取回密码";
                        

                        SysConfig sc = new SysConfig();
                        string sendEmail = sc.GetSmtpUser();
                        em.SendEmail(sendEmail, fromMail, usercode, title, pwdstr);
                        System.Windows.MessageBox.Show("密码已发送到您的邮箱，请查询后再登录！");
                    }

                }
                else
                {
                    MessageBox.Show("请输入用户名!");
                }
            }
            catch (Exception ex)
            {
                // Any other error is only written to the log file, and the user sees no message.
                LogFileManager.AppendLog(ex.Message);
            }
        }

        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            RegisterWindow rw = new RegisterWindow();
            rw.OnRegisterLoginChanged += new RegisterWindow.RegisterLoginChanged(rw_OnRegisterLoginChanged);
            rw.Owner = this;
            rw.MWindow = MWindow;
            // Only a true dialog result copies SysUtil.UserCode into the name box; otherwise the
            // box keeps its text.
            bool? result = rw.ShowDialog();
            if (result == true)
            {
                txtUserName.Text = Common.SysUtil.UserCode;
            }
        }



        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog with the same true result as a successful login, so
            // SysUtil.IsLogin is what tells the two apart.
            this.DialogResult = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both fields are checked after trimming, so a name or password made only of spaces
            // counts as empty.
            if (txtUserName.Text.Trim() == "")
            {
                MessageBox.Show("请输入用户名！");
                return;
            }
            if (this.txtPassword.Password.Trim() == "")
            {
                MessageBox.Show("请输入密码！");
                return;
            }

            #region 从本机SQL数据库中验证
            User user = new User();
            // User code and trimmed password must both match a single local row.
            DataSet ds = user.GetDataSet("t_user", "where fusercode = '" + SqlEscape(this.txtUserName.Text.Trim()) + "' and fpassword='" + SqlEscape(this.txtPassword.Password.Trim()) + "'");

            if (ds.Tables[0].Rows.Count > 0)
            {
                SysConfig sc = new SysConfig();
                // The matched row's code, nickname and uid become the session identity in SysUtil,
                // which the welcome labels and log calls below read.
                EM.Client.Common.SysUtil.UserCode = Convert.ToString(ds.Tables[0].Rows[0]["fusercode"]);
                EM.Client.Common.SysUtil.UserName = Convert.ToString(ds.Tables[0].Rows[0]["fnickname"]);
                EM.Client.Common.SysUtil.UserId = Convert.ToString(ds.Tables[0].Rows[0]["uid"]);
                // Auto-login and remember-password are persisted only after a successful match.
                // Unchecking remember-password also clears the saved name.
                if (cbAutoLogin.IsChecked == true)
                {
                    sc.SetElement("autologin", "true");
                }
                else
                {
                    sc.SetElement("autologin", "false");

                }
                if (cbRemberPwd.IsChecked == true)
                {
                    sc.SetElement("remberpassword", "true");
                    sc.SetElement("loginname", EM.Client.Common.SysUtil.UserCode);

                }
                else
                {
                    sc.SetElement("remberpassword", "false");
                    sc.SetElement("loginname", "");

                }
                MWindow.lblWelcome.Content = "欢迎【" + EM.Client.Common.SysUtil.UserName + "】登陆e宝典";
                MWindow.lblAccount.Content = "您的账号【" + EM.Client.Common.SysUtil.UserCode + "】";
                EM.Client.Common.SysUtil.IsLogin = true;
                MWindow.tc.SelectedIndex = 4;
                log.Save(EM.Client.Common.SysUtil.ip, "系统登录", "", "", "", "登录", "", "成功", "", SysUtil.UserCode);

                this.DialogResult = true;
                return;
            }

            #endregion
            // A null sender means this is the retry after the server row was copied locally. If
            // the local check still fails, the server is not asked again, which ends the
            // recursion. Because the server lookup uses only the user code, a wrong password
            // always ends here.
            if (sender == null)
            {
                MessageBox.Show("用户名或密码错误！");
                return;
            }
            //本地db数据没有该用户，则检测服务器数据库
            TableInfo tableInfo = new TableInfo();
            XmlNodeList xmlNodeList = tableInfo.GetFieldList("t_user");
            try
            {
                ServiceClient wcf = new ServiceClient();
                // The server is queried by user code alone; the password is checked by the retry
                // against the copied local row.
                ds = wcf.GetDataSet("t_user", "where fusercode = '" + SqlEscape(this.txtUserName.Text.Trim()) + "'");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    MWindow.InsertOrUpdateData(ds, "t_user", xmlNodeList, DateTime.Now);
                    btnOK_Click(null, null);
                }
                else
                {
                    MessageBoxResult result = MessageBox.Show("不存在此用户，请注册！",
                                                       "注册",
                                                       MessageBoxButton.YesNo,
                                                       MessageBoxImage.Question,
                                                       MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        RegisterWindow rw = new RegisterWindow();
                        rw.OnRegisterLoginChanged += new RegisterWindow.RegisterLoginChanged(rw_OnRegisterLoginChanged);
                        rw.Owner = MWindow;
                        rw.MWindow = MWindow;
                        rw.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // A service failure is logged as a failed login under whatever user code SysUtil
                // currently holds.
                log.Save(EM.Client.Common.SysUtil.ip, "系统登录", "", "", "", "登录", "", "失败", "", SysUtil.UserCode);
                MessageBox.Show("登录失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the main window's welcome and account labels from SysUtil when the register
        /// window raises its event.
        /// </summary>
        void rw_OnRegisterLoginChanged()
        {
            MWindow.lblWelcome.Content = "欢迎【" + EM.Client.Common.SysUtil.UserName + "】登陆e宝典";
            MWindow.lblAccount.Content = "您的账号【" + EM.Client.Common.SysUtil.UserCode + "】";
        }

        private void txtUserName_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            txtPassword.Password = "";
        }

        /// <summary>
        /// Auto-login implies remembering the password, so checking auto-login also checks
        /// remember-password.
        /// </summary>
        private void cbAutoLogin_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbAutoLogin.IsChecked == true && this.cbRemberPwd.IsChecked == false)
            {
                this.cbRemberPwd.IsChecked = true;

            }
        }

        /// <summary>
        /// The reverse rule: turning off remember-password also turns off auto-login, so these
        /// boxes never leave auto-login on by itself.
        /// </summary>
        private void cbRemberPwd_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbRemberPwd.IsChecked == false && this.cbAutoLogin.IsChecked == true)
            {
                this.cbAutoLogin.IsChecked = false;
            }
        }
    }
}

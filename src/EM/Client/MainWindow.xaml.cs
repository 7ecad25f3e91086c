using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using EM.Client.Cls;
using EM.Client.Common;
using Utility.DownLoad;

namespace EM.Client
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SysConfig sc = new SysConfig();
            ChangeSkin(sc.SkinName);
            //自动登录：用登录窗口自己的登录
            if (sc.GetElement("autologin") == "true" && sc.GetElement("remberpassword") == "true")
            {
                LoginWindow lw = new LoginWindow() { Owner = this, MWindow = this };
                lw.Loaded += delegate { lw.btnOK.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); };
                lw.ShowDialog();
            }
        }

        /// <summary>
        /// 换肤：窗口背景换成 Images 下的图片
        /// </summary>
        public void ChangeSkin(string imageName)
        {
            this.Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Images/" + imageName)));
        }

        /// <summary>
        /// 把服务端取得的数据存入本地表：主键（TableInfo.xml 中该表的第一个字段）已有的行更新，其余插入
        /// </summary>
        public void InsertOrUpdateData(DataSet ds, string tableName, XmlNodeList fields, DateTime updateTime)
        {
            string key = fields[0].InnerText;
            List<string> names = new List<string>();
            foreach (XmlNode field in fields)
            {
                names.Add(field.InnerText);
            }
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                bool exists;
                using (OleDbDataReader reader = AccessHelper.ExecuteReader("select * from " + tableName + " where " + key + " = ?", new OleDbParameter("@" + key, row[key])))
                {
                    exists = reader.Read();
                }
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                foreach (string name in names)
                {
                    //Jet 不接受带毫秒的日期参数，日期按文本传
                    object value = row[name] is DateTime ? ((DateTime)row[name]).ToString("yyyy-MM-dd HH:mm:ss") : row[name];
                    parameters.Add(new OleDbParameter("@" + name, value));
                }
                if (exists)
                {
                    parameters.Add(new OleDbParameter("@key", row[key]));
                    AccessHelper.ExecuteNonQuery("update " + tableName + " set " + string.Join(" = ?, ", names) + " = ? where " + key + " = ?", parameters.ToArray());
                }
                else
                {
                    AccessHelper.ExecuteNonQuery("insert into " + tableName + " (" + string.Join(", ", names) + ") values (" + string.Join(", ", names.ConvertAll(n => "?")) + ")", parameters.ToArray());
                }
            }
            new TimeUpdate().Save(tableName, updateTime);
        }

        #region 菜单
        private void menuLogin_Click(object sender, RoutedEventArgs e)
        {
            new LoginWindow() { Owner = this, MWindow = this }.ShowDialog();
        }

        private void menuRegister_Click(object sender, RoutedEventArgs e)
        {
            RegisterWindow rw = new RegisterWindow() { Owner = this, MWindow = this };
            rw.OnRegisterLoginChanged += delegate { ucUserInformation_OnSaveUserCodeOnMain(SysUtil.UserName, SysUtil.UserCode); };
            rw.ShowDialog();
        }

        private void menuConfig_Click(object sender, RoutedEventArgs e)
        {
            new ConfigWindow() { Owner = this }.ShowDialog();
        }

        private void menuChangeSkin_Click(object sender, RoutedEventArgs e)
        {
            new ChangeSkin() { Owner = this, MWindow = this }.ShowDialog();
        }

        private void menuQuestion_Click(object sender, RoutedEventArgs e)
        {
            if (!SysUtil.IsLogin)
            {
                MessageBox.Show("请先登录！");
                return;
            }
            new Question() { Owner = this }.ShowDialog();
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            new AboutWindow() { Owner = this }.ShowDialog();
        }
        #endregion

        #region 选项卡
        private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //子控件的 SelectionChanged 也会冒泡到这里
            if (e.OriginalSource != tc)
            {
                return;
            }
            switch (tc.SelectedIndex)
            {
                case 1:
                    ucMyStore.LogManagerSysModel = SysModel.我的收藏;
                    ucMyStore.MyStore();
                    break;
                case 2:
                    LoadDownloadList();
                    break;
                case 3:
                    ucInfrom.InitNotice();
                    break;
                case 4:
                    ucUserInformation.Init();
                    break;
            }
        }

        private void ucUserInformation_OnSaveUserCodeOnMain(string username, string usercode)
        {
            lblWelcome.Content = "欢迎【" + username + "】登陆";
            lblAccount.Content = "您的账号【" + usercode + "】";
        }
        #endregion

        #region 下载管理
        private DataTable GetDownloadTable(string where)
        {
            DataTable table = new DataTable();
            using (OleDbDataReader reader = AccessHelper.ExecuteReader("select * from T_KnowledgeDownload where fuserid = ?" + where, new OleDbParameter("@fuserid", SysUtil.UserId)))
            {
                table.Load(reader);
            }
            return table;
        }

        private void LoadDownloadList()
        {
            ObservableCollection<Member> items = new ObservableCollection<Member>();
            foreach (DataRow row in GetDownloadTable("").Rows)
            {
                items.Add(new Member()
                {
                    Id = Convert.ToString(row["fid"]),
                    Title = Convert.ToString(row["fknowledgename"]),
                    Size = (Convert.ToDouble(row["ffilesize"]) / 1024.0).ToString("0.0"),
                    Content = Convert.ToString(row["fstate"]) == "1" ? "已完成" : "未完成"
                });
            }
            dgDownload.DataContext = items;
        }

        /// <summary>
        /// 下载当前用户排队中的文件到下载目录，完成后标记 fstate = 1 并累计下载次数
        /// </summary>
        private void ucMyStore_Down_OnDownClick(object sender, RoutedEventArgs e)
        {
            SysConfig sc = new SysConfig();
            string folder = sc.GetElement("dictionary");
            if (folder == "")
            {
                folder = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Download");
            }
            Directory.CreateDirectory(folder);
            foreach (DataRow row in GetDownloadTable(" and fstate = 0").Rows)
            {
                Stream stream = new HttpDownLoadFile(sc.GetElement("fileserver") + Convert.ToString(row["flink"])).GetFileStream();
                if (stream == null)
                {
                    continue;
                }
                using (stream)
                using (FileStream file = File.Create(Path.Combine(folder, Path.GetFileName(Convert.ToString(row["flocaladdress"])))))
                {
                    stream.CopyTo(file);
                }
                AccessHelper.ExecuteNonQuery("update T_KnowledgeDownload set fstate = 1 where fid = ?", new OleDbParameter("@fid", row["fid"]));
                KnwledgeCommon.UpdateKnowledgeDown(Convert.ToString(row["fknowledgeid"]), "fdownloadcount");
            }
            LoadDownloadList();
        }
        #endregion
    }
}

/*
 * User control for the current user's favorites. The list box shows the distinct fbasetype
 * categories from T_MyStore. Choosing a category fills the DataGrid with Member rows built from
 * v_mystore, carrying size, icon, short description and download state. From a row the user can
 * open it (a modal Map dialog or the detail panel), download it or delete it. A download inserts a
 * T_KnowledgeDownload record, increments fdownloadcount, writes a log entry and raises
 * Down_OnDownClick; a delete is followed by a reload of the categories. One LogManager instance is
 * shared by every action: each action assigns its fields and then calls Save.
 */
using EM.Client.Cls;
using EM.Client.Common;
using EM.Client.WcfServiceReference;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Data;

namespace EM.Client
{
    /// <summary>
    /// UCMyStore.xaml 的交互逻辑
    /// </summary>
    public partial class UCMyStore : UserControl
    {
        /// <summary>
        /// Shared by all handlers; each one assigns myaction and the text fields it uses right
        /// before calling Save.
        /// </summary>
        private LogManager logmanager = new LogManager();
        public delegate void OnDownClick(object sender, RoutedEventArgs e);
        /// <summary>
        /// Raised after a single, batch or detail-panel download so the host can react; skipped
        /// when nothing is subscribed.
        /// </summary>
        public event OnDownClick Down_OnDownClick;
        public UCMyStore()
        {
            InitializeComponent();
            // Passing true as handledEventsToo lets the handler receive double-clicks that the
            // grid's rows already marked as handled.
            dgMyStore.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(dgMyStore_MouseDoubleClick), true);//处理datagrid双击
        }
        /// <summary>
        /// Set-only; passes the model on to the shared logmanager.
        /// </summary>
        public SysModel LogManagerSysModel
        {
            set { logmanager.sysmodel = value; }
        }
        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal, turning "O'Neil"
        /// into "O''Neil"; null is returned as is.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        #region 读取我的收藏夹列表
        /// <summary>
        /// Does nothing unless a user code is set and SysUtil.IsLogin is true; otherwise it builds
        /// one list item per distinct category, using the category as both Name and DisplayName,
        /// and replaces the list's ItemsSource.
        /// </summary>
        public void MyStore()
        {
            if (!string.IsNullOrEmpty(SysUtil.UserCode))
            {
                if (SysUtil.IsLogin)
                {
                    MyStore ms = new MyStore();
                    DataSet ds = ms.GetDataSet("select distinct fbasetype from T_MyStore where fuserid=" + SysUtil.UserId);
                    List<PropertyNodeItem> liststore = new List<PropertyNodeItem>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        PropertyNodeItem psItem = new PropertyNodeItem()
                        {
                            Icon = "../skin/ico/Listbox_icon.png",
                            DisplayName = Convert.ToString(ds.Tables[0].Rows[i]["fbasetype"]),

                            Name = Convert.ToString(ds.Tables[0].Rows[i]["fbasetype"]),
                        };
                        liststore.Add(psItem);
                    }
                    this.listbox_MyStore.ItemsSource = liststore;
                }
            }
        }
        #endregion
        #region 根绝类型设置logo图片的路径
        /// <summary>
        /// Unlike KnwledgeCommon.SetLogoImage, these paths start with "..\\" and the choice depends
        /// on strtype. "知识文档" picks by extension with the Word icon as fallback, "知识地图" always gets
        /// the map icon, and any other type leaves the logo empty.
        /// </summary>
        private void SetLogoImage(ref string strlogo, string strfoldname, string strtype)
        {
            if (strlogo == string.Empty)
            {
                switch (strtype)
                {
                    case "知识文档":
                        if (strfoldname != string.Empty)
                        {
                            string Extstr = "";
                            try
                            {
                                Extstr = System.IO.Path.GetExtension(strfoldname).ToLower();
                            }
                            catch { }
                            //找出文件的扩展名
                            switch (Extstr)
                            {
                                case ".doc":
                                case ".docx":
                                    strlogo = "..\\skin\\office\\word.png";
                                    break;
                                case ".ppt":
                                case ".pptx":
                                    strlogo = "..\\skin\\office\\powerpoint.png";
                                    break;
                                case ".rar":
                                    strlogo = "..\\skin\\office\\rar.png";
                                    break;
                                case ".pdf":
                                    strlogo = "..\\skin\\office\\pdf.png";
                                    break;
                                case ".xlsx":
                                case ".xls":
                                    strlogo = "..\\skin\\office\\excel.png";
                                    break;
                                default:
                                    strlogo = "..\\skin\\office\\word.png";
                                    break;
                            }
                        }
                        break;
                    case "知识地图":
                        strlogo = "..\\skin\\office\\map.png";
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region 初始化 收藏数量
        private void InitDgMyStore(int count)
        {
        }
        #endregion
        #region 读取我的收藏夹的指定记录条件
        //下载
        private void DownSaveKnowledge(string fid)
        {
            Knowledge knowledge = new Knowledge();
            DataSet ds = knowledge.GetDataSet("t_Knowledge", "where fid = " + fid);
            string filesize = "0";
            try
            {
                filesize = ds.Tables[0].Rows[0]["fsize"].ToString();
            }
            catch { }
            if (filesize == string.Empty)
            {
                filesize = "0";
            }
            //获取文档名称
            string foldname = Convert.ToString(ds.Tables[0].Rows[0]["foldname"]);
            string logo = Convert.ToString(ds.Tables[0].Rows[0]["flogo"]);
            string ftype = Convert.ToString(ds.Tables[0].Rows[0]["ftype"]);
            SetLogoImage(ref logo, foldname, ftype);

            //用模块名称查询
            string mysql = "select fbasetype from t_mystore where fkid= " + fid + " and fuserid=" + SysUtil.UserId;
            DataSet myDS = AccessHelper.ExecuteDataSet(mysql);
            string itemValue = "";
            if (myDS.Tables[0].Rows.Count > 0)
            {
                itemValue = myDS.Tables[0].Rows[0][0].ToString();
            }
            // The file name fills both flink and flocaladdress. filesize goes in unquoted, so it
            // must be numeric text, and text values pass through SqlText.
            string sql = "INSERT INTO T_KnowledgeDownload (fknowledgeid,fuserid,ffilesize, fknowledgename, flink, flocaladdress, flogo ,fthreadstate,fbasetype) values (" + fid + "," + SysUtil.UserId + "," + filesize + ",'" + SqlText(Convert.ToString(ds.Tables[0].Rows[0]["ftitle"])) + "','" + SqlText(Convert.ToString(ds.Tables[0].Rows[0]["foldname"])) + "','" + SqlText(Convert.ToString(ds.Tables[0].Rows[0]["foldname"])) + "','" + SqlText(logo) + "',2,'" + SqlText(itemValue) + "')";
            AccessHelper.ExecuteNonQuery(sql);
            // Calls the local copy, which updates through ServiceClient only and, unlike the
            // KnwledgeCommon version, not also through Knowledge.Update.
            UpdateKnowledgebyName(fid, "fdownloadcount");

            // The log entry carries the item's category as its attribute and the document title in
            // its content.
            logmanager.myaction = MyAction.下载;//添加日志
            logmanager.SysLogAttr = itemValue;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogContent = "下载的文档是：" + Convert.ToString(ds.Tables[0].Rows[0]["ftitle"]);
            logmanager.Save();
        }
        private void UpdateKnowledgebyName(string fid, string name)
        {
            try
            {
                ServiceClient client = new ServiceClient();
                DataSet ds = client.GetDataSet("T_Knowledge", "where fid=" + fid);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string value = ds.Tables[0].Rows[0][name].ToString();

                    int filecount = 0;
                    if (!string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            filecount = int.Parse(value);
                        }
                        catch { }
                    }
                    filecount = filecount + 1;
                    ds.Tables[0].Rows[0][name] = filecount;
                    ds.Tables[0].Rows[0]["fupdatetime"] = DateTime.Now;
                    client.TransData(ds, "T_Knowledge");
                }
            }
            catch (Exception e)
            {
                LogFileManager.AppendLog("错误信息:" + e.Message);
            }
        }
        #endregion
        #region 点击我的收藏夹列表
        /// <summary>
        /// 选择树后，知识列表绑定
        /// </summary>
        private void listbox_MyStore_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view is left unchanged when no user code is set.
            if (string.IsNullOrEmpty(SysUtil.UserCode)) return;
            PropertyNodeItem temp = listbox_MyStore.SelectedItem as PropertyNodeItem;

            // A cleared selection, for example after MyStore replaces the list's items, empties
            // the grid.
            if (temp == null)
            {
                if (dgMyStore.DataContext != null)
                {
                    this.dgMyStore.DataContext = null;
                }
                return;
            }
            string basetype = temp.DisplayName;

            //库名
            string sql = "select * from v_mystore where mystore.fbasetype = '" + SqlText(basetype) + "' and fuserid=" + SysUtil.UserId;
            DataSet _ds = AccessHelper.ExecuteDataSet(sql);
            ObservableCollection<Member> items = new ObservableCollection<Member>();
            for (int i = 0; i < _ds.Tables[0].Rows.Count; i++)
            {
                string KwSize = "0.0";//文件大小单位M
                try
                {
                    // fsize is divided by 1024 and shown with one decimal: 2560 becomes "2.5". An
                    // unparsable size keeps "0.0".
                    int size = int.Parse(_ds.Tables[0].Rows[i]["mystore.fsize"].ToString());
                    double Fksize = size / 1024.0;
                    KwSize = Fksize.ToString("0.0");
                }
                catch
                {
                }
                //设置图片级别 
                string ftype = Convert.ToString(_ds.Tables[0].Rows[i]["ftype"]);
                // Maps get "False", documents get "True" and any other type gets an empty string;
                // the result goes to the Member's Content.
                string isVisible = "";
                if (ftype.Equals("知识地图"))
                {
                    isVisible = "False";
                }
                else if (ftype.Equals("知识文档"))
                {
                    isVisible = "True";
                }
                string desc = Convert.ToString(_ds.Tables[0].Rows[i]["fdesc"]);
                // Descriptions longer than 20 characters are cut to 20 plus "...", and an empty
                // description becomes "...".
                if (desc.Length > 20)
                {
                    desc = desc.Substring(0, 20) + "...";
                }
                if (desc.Length == 0)
                {
                    desc = "...";
                }
                //获取文档名称
                string foldname = Convert.ToString(_ds.Tables[0].Rows[i]["foldname"]);
                string logo = Convert.ToString(_ds.Tables[0].Rows[i]["knowledge.flogo"]);
                string type = Convert.ToString(_ds.Tables[0].Rows[i]["ftype"]);
                SetLogoImage(ref logo, foldname, type);
                //下载状态
                string downstate = "";
                try
                {
                    string fkid = Convert.ToString(_ds.Tables[0].Rows[i]["fkid"]);
                    // Marks the row "True" when any T_KnowledgeDownload record with fstate=1
                    // exists for this knowledge id; the query does not filter by user. If the
                    // query fails, downstate stays empty.
                    string downsql = "select * from T_KnowledgeDownload where  fstate=1 and fknowledgeid=" + fkid;
                    DataSet downDs = AccessHelper.ExecuteDataSet(downsql);
                    if (downDs.Tables[0].Rows.Count == 0)
                    {
                        downstate = "False";
                    }
                    else
                    {
                        downstate = "True";
                    }
                }
                catch { }
                items.Add(new Member { Id = Convert.ToString(_ds.Tables[0].Rows[i]["fkid"]),
                    Title = Convert.ToString(_ds.Tables[0].Rows[i]["mystore.ftitle"]), 
                    Size = KwSize, 
                    DocIcon = logo, 
                    DocType = Convert.ToString(_ds.Tables[0].Rows[i]["ftype"]), 
                    Level = Convert.ToString(_ds.Tables[0].Rows[i]["mystore.frecommend"]), 
                    Content = isVisible,
                    Desc = desc,
                    DownLogoIcon = downstate
                });
            }
            this.dgMyStore.DataContext = items;
            // Marks the event handled so it does not bubble up to parent selectors.
            e.Handled = true;
        }
        //双击我的收藏夹列表的DataGrid
        private void dgMyStore_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Returns when nothing is selected. A map opens in a modal Map dialog, a document
            // switches to the detail panel, and the view is logged whatever the type is.
            object obj = dgMyStore.SelectedItem;
            if (obj == null)
            {
                return;
            }
            Member m = obj as Member;
            if (m.DocType.Equals("知识地图"))
            {
                Map map = new Map();
                map.ShowMap(m.Id);
                map.ShowDialog();
            }
            else if (m.DocType.Equals("知识文档"))
            {
                ViewMyStoreDe(m.Id);
            }
            //添加日志
            logmanager.myaction = MyAction.查看;
            logmanager.SysLogContent = "查看文档：" + m.Title;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }
        #endregion
        #region 我的收藏夹列表的下载按钮
        private void btnDownloadByStoreView_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext, turned into text with ToString, is used as the knowledge
            // id for the download.
            Button btn = sender as Button;
            object obj = btn.DataContext;
            DownSaveKnowledge(obj.ToString());
            if (Down_OnDownClick != null)
                Down_OnDownClick(sender, e);
        }
        /// <summary>
        /// Opens the item whose id comes from the button's DataContext in a modal Map dialog.
        /// </summary>
        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            object obj = btn.DataContext;
            Map map = new Map();
            map.ShowMap(obj.ToString());
            map.ShowDialog();
        }
        #endregion
        #region 读取我的收藏夹的指定记录条件的代码 详细信息
        private void ViewMyStoreDe(string fid)
        {
            // Hides the list behind the detail panel and sets the panel's mode to "Store" before
            // asking it to load the record.
            gridDocDetailByStore.Visibility = System.Windows.Visibility.Visible;
            gridDocListByStore.Visibility = System.Windows.Visibility.Hidden;
            gridDocDetailByStore.StoreOrFoundation = "Store";
            gridDocDetailByStore.SetKnowledgeDetailed(fid);
        }
        #endregion
        #region 我的收藏夹删除
        /// <summary>
        /// 删除我的收藏夹
        /// </summary>
        /// <param name="fid"></param>
        private void DeleteMyStoreByid(string fid)
        {
            // fid here is the knowledge id (fkid). The user's T_MyStore row is looked up to get
            // its own fid, and only that first matching row is deleted; if no row matches, Rows[0]
            // throws.
            MyStore ms = new MyStore();
            DataSet ds = ms.GetDataSet("t_mystore", " where fkid = " + fid + " and fuserid=" + SysUtil.UserId);
            string realfid = ds.Tables[0].Rows[0]["fid"].ToString();
            AccessHelper.ExecuteNonQuery("delete from t_mystore where fid = " + realfid);
        }
        #endregion
        #region 我的收藏夹批量下载
        private void btnDownloadTest_Click(object sender, RoutedEventArgs e)
        {
            // Only "知识文档" items are downloaded and maps are skipped; the event is raised once
            // after the loop, even if nothing was downloaded.
            for (int i = 0; i < dgMyStore.SelectedItems.Count; i++)
            {
                Member m = dgMyStore.SelectedItems[i] as Member;
                if (m != null)
                {
                    string fid = m.Id;
                    string fileType = m.DocType;
                    if (fileType == "知识文档")
                        DownSaveKnowledge(fid);
                }
            }
            if (Down_OnDownClick != null)
                Down_OnDownClick(sender, e);
        }
        #endregion
        #region 删除我的收藏夹
        /// <summary>
        /// Asks for confirmation, deletes the favorite named by the button's DataContext, reloads
        /// the categories and logs the delete; SysLogContent is not assigned here.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            object obj = btn.DataContext;
            MessageBoxResult result = MessageBox.Show("是否删除收藏夹中这个文档？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                DeleteMyStoreByid(obj.ToString());
                ///重新读取
                MyStore();
                //添加日志
                logmanager.myaction = MyAction.删除;
                logmanager.SysLogKeyword = "";
                logmanager.SysLogAttr = "";
                logmanager.Save();
            }
        }
        private void btnMystoreDelete_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("是否删除收藏夹中选中的文档？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                // The grid's items are not changed until MyStore reloads, so SelectedItems stays
                // stable while the deletes run.
                for (int i = 0; i < dgMyStore.SelectedItems.Count; i++)
                {
                    Member m = dgMyStore.SelectedItems[i] as Member;
                    if (m != null)
                    {
                        string id = m.Id;
                        DeleteMyStoreByid(id);
                    }
                }
                //重新读取数据
                MyStore();
            }
        }
        #endregion
        private void selectAll_checkBox_Click(object sender, RoutedEventArgs e)
        {

        }
        #region 知识明细
        /// <summary>
        /// 从我的收藏夹详细报表中的返回按钮消息
        /// </summary>
        private void gridDocDetailByStore_Back_OnClick(object sender, RoutedEventArgs e)
        {
            // Returns from the detail panel to the list and logs the return.
            gridDocDetailByStore.Visibility = System.Windows.Visibility.Hidden;
            gridDocListByStore.Visibility = System.Windows.Visibility.Visible;
            //添加日志
            logmanager.myaction = MyAction.返回;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }
        //下载指定的名称
        private void gridDocDetailByStore_Download_OnClick(object sender, RoutedEventArgs e)
        {
            // Downloads the grid's current selection, not a record held by the detail panel;
            // nothing happens when no Member is selected.
            Member m = dgMyStore.SelectedItem as Member;
            if (m != null)
            {
                DownSaveKnowledge(m.Id);
                if (Down_OnDownClick != null)
                    Down_OnDownClick(sender, e);
            }
        }
        #endregion

        private void ckbSelectedAll_Checked(object sender, RoutedEventArgs e)
        {
            // Checking "select all" selects every row; unchecking clears the whole selection.
            dgMyStore.SelectAll();
        }

        private void ckbSelectedAll_Unchecked(object sender, RoutedEventArgs e)
        {
            dgMyStore.UnselectAll();
        }

        private void dgMyStore_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = UIHelper.TryFindFromPoint<DataGridRow>(dgMyStore, e.GetPosition(dgMyStore));
            ModifierKeys keys = Keyboard.PrimaryDevice.Modifiers;
            // 如果此次单击的是数据行（不是行内按钮），且未摁下Ctrl或Shift，则反选此行（双击的第二下不反选）
            if (row != null && e.ClickCount == 1 && (keys & ModifierKeys.Control) == 0 && (keys & ModifierKeys.Shift) == 0
                && UIHelper.TryFindFromPoint<ButtonBase>(dgMyStore, e.GetPosition(dgMyStore)) == null)
            {
                // Setting Handled stops the grid's own click handling, so a plain click adds or
                // removes a single row instead of replacing the selection, and buttons inside a
                // row still get their clicks.
                row.IsSelected = !row.IsSelected;
                e.Handled = true;
            }
        }
    }
}

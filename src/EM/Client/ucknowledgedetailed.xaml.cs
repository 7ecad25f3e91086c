/*
 * A WPF control that shows one knowledge-base record. It queries t_Knowledge by id and fills the
 * title, text, vote counts, logo, size and rating image. It then lists up to three recommended
 * records that share a keyword and up to four related links. The host sets StoreOrFoundation and
 * calls a SetKnowledgeDetailed overload. The id shown last is kept in knowledgeid, so vote clicks,
 * recommendation clicks and the store event all act on the record currently displayed. The
 * download, back and store buttons do no work themselves; they only raise events for the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using EM.Client.Cls;
using System.Data;
using EM.Client.Common;

namespace EM.Client
{
    /// <summary>
    /// UCKnowledgeDetailed.xaml 的交互逻辑
    /// </summary>
    public partial class UCKnowledgeDetailed : UserControl
    {
        /// <summary>
        /// Shared by every handler. StoreOrFoundation sets its sysmodel, and the vote handlers set
        /// its action before each Save.
        /// </summary>
        public LogManager logmanager = new LogManager();
        /// <summary>
        /// Empty until a SetKnowledgeDetailed overload runs. Recommendation clicks also replace it,
        /// so it always names the record on screen.
        /// </summary>
        private string knowledgeid = string.Empty;
        Member member = new Member();//个人信息
        /// <summary>
        /// Set only by the three-argument overload.
        /// </summary>
        private string mainAttribute = string.Empty;//知识库属性

        public UCKnowledgeDetailed()
        {
            InitializeComponent();
        }

        public delegate void OnClick(object sender, RoutedEventArgs e);
        /// <summary>
        /// Unlike OnClick, this passes the record id instead of sender and event args.
        /// </summary>
        public delegate void OnStoreClick(string knowledgeid);

        //下载监听事件
        public event OnClick Download_OnClick;
        //返回监测事件
        public event OnClick Back_OnClick;
        //收藏或取消收藏成功
        public event OnStoreClick Store_OnClick;
        //是否收藏和取消收藏标识
        public string StoreOrFoundation
        {
            // There is no getter. "Store" hides the store button and "Foundation" shows it, and
            // each picks the log module. Any other value leaves both the button and sysmodel
            // unchanged.
            set
            {
                switch (value)
                {
                    case "Store":
                        this.btnStore.Visibility = System.Windows.Visibility.Hidden;
                        logmanager.sysmodel = SysModel.我的收藏;
                        break;
                    case "Foundation":
                        this.btnStore.Visibility = System.Windows.Visibility.Visible;
                        logmanager.sysmodel = SysModel.知识宝库;
                        break;
                }
            }
        }
        //知识库信息绑定方法
        public void  SetKnowledgeDetailed(string fid,EM.Client.Member tmpmember,string Attribute)
        {
            // The id is stored before loading so that later vote and store clicks target this
            // record.
            knowledgeid = fid;
            member = tmpmember;
            mainAttribute = Attribute;
            KnowledgeDeView(fid);       
        }

        //不需要收藏功能的
        public void SetKnowledgeDetailed(string fid)
        {
            // This overload leaves member and mainAttribute as they were from any earlier call.
            knowledgeid = fid;              
            KnowledgeDeView(fid);
        }

        #region 图书信息
        /// <summary>
        /// 知识库详细信息视图
        /// </summary>
        /// <param name="fid"></param>
        private void KnowledgeDeView(string fid)
        {
            var knowledge = new Knowledge();
            long id;
            // A non-numeric fid leaves id at 0, so the query becomes "where fid = 0". Because the
            // value is a long, only digits reach the SQL text.
            long.TryParse(fid, out id);
            DataSet ds = knowledge.GetDataSet("t_Knowledge", "where fid = " + id);

            // A matching row must exist, since Rows[0] is read without a count check.
            string title = Convert.ToString(ds.Tables[0].Rows[0]["ftitle"]);
            // Only '\n' is removed, so a title holding "\r\n" still keeps its '\r'.
            if (title.Contains('\n'))
            {
                title = title.Replace("\n","");
            }

            this.lblDocName.Content = title;
            this.tbDocCtx.Text = Convert.ToString(ds.Tables[0].Rows[0]["fdescribe"]);
            this.tbDoccomment.Text = Convert.ToString(ds.Tables[0].Rows[0]["fcomment"]);
            this.lbSupport.Content = Convert.ToString(ds.Tables[0].Rows[0]["fsupport"]);
            this.lbOppose.Content = Convert.ToString(ds.Tables[0].Rows[0]["foppose"]);
            string foldname = Convert.ToString(ds.Tables[0].Rows[0]["foldname"]);
            string flogoicon = Convert.ToString(ds.Tables[0].Rows[0]["flogo"]);//上传的图片
            // An uploaded logo in flogo is kept. Only an empty flogo is replaced with an icon
            // chosen from foldname's extension.
            SetLogoImage(ref flogoicon, foldname);//用户没有上传图片时才用默认图
            ImageBrush ibrush = new ImageBrush();
            ibrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/" + flogoicon, UriKind.RelativeOrAbsolute));
            this.imgDoc.Source = ibrush.ImageSource;
            string pSize = "";
            // If fsize is empty or not an integer, pSize stays empty and the size label is blank.
            // For example, fsize 2560 / 1024.0 = 2.5 and shows "2.5".
            try
            {
                int fsize = int.Parse(ds.Tables[0].Rows[0]["fsize"].ToString());
                double mbSize = fsize / 1024.0;
                pSize = mbSize.ToString("0.0");
            }
            catch { }
            this.lblSize.Content = pSize;
            this.lbUpdateTime.Content = Convert.ToString(ds.Tables[0].Rows[0]["fupdatetime"]);


            //评分
            string frecommend = Convert.ToString(ds.Tables[0].Rows[0]["frecommend"]);
            string path = string.Empty;
            // Ratings 3, 4 and 5 get their own star images. Any other value, including empty or
            // "1", falls back to the three-star image.
            switch (frecommend)
            {
                case "3"://三星

                    path = @"skin\sys\three.png";
                    break;
                case "4"://四星
                    path = @"skin\sys\four.png";
                    break;
                case "5"://五星
                    path = @"skin\sys\five.png";
                    break;
                default:
                    path= @"skin\sys\three.png";
                    break;
            }

            // The brush is reused, but imgDoc already holds a reference to the first BitmapImage,
            // so replacing the brush's source here does not change imgDoc.
            ibrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/" + path, UriKind.RelativeOrAbsolute));
            this.imgDocRecommend.Source = ibrush.ImageSource;

            //获取推荐信息
            var keyword = Convert.ToString(ds.Tables[0].Rows[0]["fkeyword"]);
            // The raw keyword string is passed on, and GetRecommendAbort splits it into separate
            // terms.
            GetRecommendAbort(keyword);

            //获取相关链接
            GetT_InterrelatedAD();
        }
        #endregion

        //文件类型的图片显示
        private void SetLogoImage(ref string strlogo, string strfoldname)
        {
            // Nothing happens unless strlogo is empty and a file name exists. If GetExtension
            // throws, extension stays empty and the default branch applies.
            if (strlogo == string.Empty && strfoldname != string.Empty)
            {
                string extension = "";
                try
                {
                    extension = System.IO.Path.GetExtension(strfoldname).ToLower();
                }
                catch { }


                // Matching uses the lowercased extension, so "report.PDF" gives ".pdf" and the pdf
                // icon. Unlisted types such as ".txt" get the Word icon.
                switch (extension)
                {
                    case ".doc":
                    case ".docx":
                        strlogo = @"..\skin\office\word.png";
                        break;
                    case ".ppt":
                    case ".pptx":
                        strlogo = @"..\skin\office\powerpoint.png";
                        break;
                    case ".rar":
                        strlogo = @"..\skin\office\rar.png";
                        break;
                    case ".pdf":
                        strlogo = @"..\skin\office\pdf.png";
                        break;
                    case ".xlsx":
                    case ".xls":
                        strlogo = @"..\skin\office\excel.png";
                        break;
                    default:
                        strlogo = @"..\skin\office\word.png";
                        break;
                }
            }
        }


        #region 获取知识库相关推荐关键字
        /// <summary>
        /// 获取关联词，并赋显值
        /// </summary>
        /// <param name="value"></param>
        private void GetRecommendAbort(string value)
        {
            // This stays empty when there are no usable keywords, so the query then ranks the
            // whole table.
            var sql = "";
            if (value != string.Empty)
            {
                // Terms are split on ';' or ','. Empty pieces, as from "a;;b", are skipped.
                string[] strs = value.Split(new char[] { ';', ',' });

                //构造查询条件
                string where = "";
                foreach (string str in strs)
                {
                    if (str != string.Empty)
                    {
                        where += string.Format(" fkeyword like '%{0}%' or ", str.Replace("'", "''"));
                    }
                }
                // Each term adds " fkeyword like '%x%' or ", so the trailing 4 characters " or "
                // are cut. For example, "a;b" becomes " where  fkeyword like '%a%' or  fkeyword
                // like '%b%'".
                if (where != "")
                {
                    where = where.Substring(0, where.Length - 4);

                    where = " where " + where;
                    sql = where;
                }
            }
            // Results are ordered by rating (highest first), then by fid. The current record is
            // not excluded, so it can appear among its own recommendations.
            string csqlStr = "select  top 3 *  from (select * from  t_Knowledge  " + sql + " order by frecommend desc,fid asc)";

            DataSet ds = AccessHelper.ExecuteDataSet(csqlStr);

            List<PropertyNodeItem> lsitem = new List<PropertyNodeItem>();
            #region 设置图标的路径
            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
            {

                string strfoldname = Convert.ToString(ds.Tables[0].Rows[j]["foldname"]);
                string strflogo = Convert.ToString(ds.Tables[0].Rows[j]["flogo"]);
                // Icons are chosen the same way as the main logo, so a record with no upload shows
                // its file-type icon.
                SetLogoImage(ref strflogo, strfoldname);


                string ftitle = Convert.ToString(ds.Tables[0]
                         .Rows[j]["ftitle"]).Trim();
                // Titles longer than 20 characters are cut to 20 and followed by "...". For
                // example, a 25-character title shows as 23 characters.
                if (ftitle.Length > 20)
                {
                    ftitle = ftitle.Substring(0, 20) + "...";
                }

                //描述
                string fdescribe = Convert.ToString(ds.Tables[0].Rows[j]["fdescribe"]);

                // Newlines are removed before the length is measured. An empty description shows
                // "..." so the row still has text.
                fdescribe = fdescribe.Replace("\n", "");
                if (fdescribe.Length > 20)
                {
                    fdescribe = fdescribe.Substring(0, 20) + "...";
                }
                if (fdescribe.Length == 0)
                {
                    fdescribe = "...";
                }
                // Name carries the record's fid, which the selection handler reads back as the id.
                // EditIcon carries the shortened description.
                PropertyNodeItem node = new PropertyNodeItem
                {
                    Icon = strflogo,
                    DisplayName = ftitle,
                    Name = Convert.ToString(ds.Tables[0].Rows[j]["fid"]),
                    EditIcon = fdescribe
                };

                //绑定所有属性值
                lsitem.Add(node);
            }
            #endregion
            // Reassigning ItemsSource replaces the previous list and clears the current selection
            // on every reload.
            listbox_RecommendAbort.ItemsSource = lsitem;
        }
        #endregion

        #region 绑定知识库相关连接
        /// <summary>
        /// 绑定知识库相关连接
        /// </summary>
        private void GetT_InterrelatedAD()
        {
            // The four most recently updated links are shown. The query ignores which record is
            // displayed but still runs on every reload.
            string sql = " select top 4 * from  (select * from t_interrelatedAD order by fupdatetime desc)";
            DataSet ds = AccessHelper.ExecuteDataSet(sql);
            List<PropertyNodeItem> lsitem = new List<PropertyNodeItem>();
            #region 设置图标的路径
            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
            {
                string ftitle = Convert.ToString(ds.Tables[0]
                         .Rows[j]["ftitle"]).Trim();

                if (ftitle.Length > 20)
                {
                    ftitle = ftitle.Substring(0, 20) + "...";
                }

                // Here EditIcon carries the flink address, which the selection handler opens.
                PropertyNodeItem node = new PropertyNodeItem
                {
                    DisplayName = ftitle,
                    Name = Convert.ToString(ds.Tables[0].Rows[j]["fid"]),
                    EditIcon = Convert.ToString(ds.Tables[0].Rows[j]["flink"])
                };
                //绑定所有属性值
                lsitem.Add(node);
            }
            #endregion
            listbox_InterrelatedAD.ItemsSource = lsitem;
        }
        #endregion

        #region 相关链接的单击事件
        /// <summary>
        /// 相关链接的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listbox_InterrelatedAD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared by a reload, so the null check
            // skips that case. Clicking an already-selected item does not raise SelectionChanged
            // again.
            var node = listbox_InterrelatedAD.SelectedItem as PropertyNodeItem;
            if (node != null)
            {
                try
                {
                    string linkStr = node.EditIcon;
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.FileName = linkStr;
                    // With shell execute on, the operating system opens the link with its default
                    // handler. Any failure, such as an empty or malformed link, only shows a
                    // message.
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("此网址错误！");
                }

            }
        }
        #endregion

        #region 推荐的知识单击事件
        /// <summary>
        /// 推荐的知识单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listbox_RecommendAbort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A reload replaces this list's ItemsSource, which re-raises this handler with no
            // selection. The null check stops that from looping.
            var node = listbox_RecommendAbort.SelectedItem as PropertyNodeItem;
            if (node != null)
            {
                var id = node.Name;
                // The id is updated before reloading so that votes and the store event then apply
                // to the newly shown record.
                knowledgeid = id;
                KnowledgeDeView(id);
            }
        }
        #endregion

        #region 踩数据
        private void imgCai_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The column name "foppose" is passed. The reload that follows re-reads the record, so
            // the displayed counts come from the database.
            KnwledgeCommon.UpdateKnowledgebyName(knowledgeid, "foppose");

            KnowledgeDeView(knowledgeid);

            //添加日志纪录
            logmanager.myaction = MyAction.踩一下;
            // The log manager is shared, so keyword and attribute are cleared to keep earlier
            // values out of this entry.
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }
        #endregion

        #region 顶数据
        /// <summary>
        /// 顶数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgDing_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same sequence as the oppose handler, but with the "fsupport" column.
            KnwledgeCommon.UpdateKnowledgebyName(knowledgeid, "fsupport");

            KnowledgeDeView(knowledgeid);

            //添加日志纪录
            logmanager.myaction = MyAction.顶一下;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }
        #endregion



        #region 文件下载
        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing. The original sender and args are passed
            // through.
            if (Download_OnClick != null)
            {
                Download_OnClick(sender, e);
            }
        }
        #endregion

        #region 收藏
        /// <summary>
        /// 收藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStore_Click(object sender, RoutedEventArgs e)
        {
            if (Store_OnClick != null)
            {
                // The host receives the id of the record currently shown, not the button's event
                // data.
                Store_OnClick(knowledgeid);
            }
        }
        #endregion


        #region 返回按钮
        private void btnReturnDocList_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing, since the control cannot navigate back on
            // its own.
            if (Back_OnClick != null)
            {
                Back_OnClick(sender, e);
            }
        }
        #endregion
    }
}

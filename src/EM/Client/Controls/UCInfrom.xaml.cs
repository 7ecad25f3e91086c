/*
 * Lists notices for the logged-in user in the dgInformList grid, shows one notice's title and
 * content in the ucInformDetailed panel, and soft-deletes notices. InitNotice is the public entry
 * point: it loads rows through Inform.GetInfromByUser and maps each one to a Member, reusing Level
 * for the content and DocType for the creation time. The private InitNoticeEX and InitNoticeBy
 * build the same Member list from their own queries against T_Inform. The view and delete buttons
 * take the notice id from the button's DataContext, and each of those two actions records an entry
 * through the shared LogManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EM.Client.Cls;
using EM.Client.Common;
using Colors = System.Windows.Media.Colors;
using System.Data;
using System.Data.OleDb;
namespace EM.Client.Controls
{
    /// <summary>
    /// UCInfrom.xaml 的交互逻辑
    /// </summary>
    public partial class UCInfrom : UserControl
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public LogManager logmanager = new LogManager();
        public UCInfrom()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 查看通知信息
        /// </summary>
        private void SetViewInform(string id)
        {
            MyStore store = new MyStore();
            // The id is concatenated into the query without quotes, so it must be the numeric fid
            // string that the grid rows and buttons supply. When no row matches, the detail panel
            // keeps whatever it showed before.
            DataSet ds = store.GetDataSet("select * from T_Inform where fid= " + id);
            if (ds.Tables[0].Rows.Count > 0)
            {
                ucInformDetailed.lbTitle.Text = Convert.ToString(ds.Tables[0].Rows[0]["ftitle"]);
                ucInformDetailed.textBlockDeByInform.Text = Convert.ToString(ds.Tables[0].Rows[0]["fcontent"]);
                ucInformDetailed.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 初始通知消息，根据权限自动匹对
        /// </summary>
        private void InitNoticeEX()
        {
            DateTime nowtime = System.DateTime.Now;
            User user = new User();
            // Only the first row of the user record is read, so GetUserByUserCode must return at
            // least one row or the indexing below throws.
            DataSet ds = user.GetUserByUserCode();
            string flevel = Convert.ToString(ds.Tables[0].Rows[0]["flevel"]);
            string fcountry = Convert.ToString(ds.Tables[0].Rows[0]["fcountry"]);
            string fprovince = Convert.ToString(ds.Tables[0].Rows[0]["fprovince"]);
            string fcity = Convert.ToString(ds.Tables[0].Rows[0]["fcity"]);
            string ftype = Convert.ToString(ds.Tables[0].Rows[0]["ftype"]);
            string ftrade = Convert.ToString(ds.Tables[0].Rows[0]["ftrade"]);
            string fposition = Convert.ToString(ds.Tables[0].Rows[0]["fposition"]);
            string fworkinglife = Convert.ToString(ds.Tables[0].Rows[0]["fworkinglife"]);
            string frecord = Convert.ToString(ds.Tables[0].Rows[0]["frecord"]);
            string fmetierarea = Convert.ToString(ds.Tables[0].Rows[0]["fmetierarea"]);//执业区域
            string fcare = Convert.ToString(ds.Tables[0].Rows[0]["fcare"]);//关注股票
            string fsex = Convert.ToString(ds.Tables[0].Rows[0]["fsex"]); //性别
            string fage = Convert.ToString(ds.Tables[0].Rows[0]["fage"]);//年龄

            // Parameters are added in the same order as the ? markers in the query built below:
            // the eleven profile fields first, then one per practice area, then one per followed
            // stock. OLE DB binds by position, so the names only need to be distinct.
            List<OleDbParameter> parameters = new List<OleDbParameter>();
            parameters.Add(new OleDbParameter("@fcountry", fcountry));
            parameters.Add(new OleDbParameter("@fprovince", fprovince));
            parameters.Add(new OleDbParameter("@fcity", fcity));
            parameters.Add(new OleDbParameter("@flevel", flevel));
            parameters.Add(new OleDbParameter("@ftype", ftype));
            parameters.Add(new OleDbParameter("@fposition", fposition));
            parameters.Add(new OleDbParameter("@ftrade", ftrade));
            parameters.Add(new OleDbParameter("@fworkinglife", fworkinglife));
            parameters.Add(new OleDbParameter("@frecord", frecord));
            parameters.Add(new OleDbParameter("@fsex", fsex));
            parameters.Add(new OleDbParameter("@fage", fage));

            // fmetierarea holds ;-separated values. Each non-empty piece adds an OR fmetierarea
            // like ? clause and a %piece% parameter. For example, "A;;B;" yields two clauses with
            // parameters %A% and %B%, and the empty pieces are skipped.
            string[] strfmetierarea = fmetierarea.Split(new[] { ';' });
            string strSqlfmetierarea = "";

            if(strfmetierarea!=null)
            {
                foreach (string str in strfmetierarea)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        strSqlfmetierarea = strSqlfmetierarea + " OR fmetierarea like ?";
                        // Appending parameters.Count keeps every name unique: after the 11 fixed
                        // parameters, the first area becomes @fmetierarea11 and the next
                        // @fmetierarea12.
                        parameters.Add(new OleDbParameter("@fmetierarea" + parameters.Count, "%" + str + "%"));
                    }
                }
            }

            // Followed stocks are handled the same way. Their parameters come after the area
            // parameters, matching the position of their clauses at the end of the OR list.
            string[] strcare = fcare.Split(new[] { ';' });
            string strSqlcare = "";

            if (strcare != null)
            {
                foreach (string str in strcare)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        strSqlcare = strSqlcare + "  OR fcare like ?";
                        parameters.Add(new OleDbParameter("@fcare" + parameters.Count, "%" + str + "%"));
                    }
                }
            }



            // A notice matches when it is not soft-deleted, its start and end times strictly
            // enclose the current time, and at least one targeting column equals the user's value
            // or is like one of the area or stock pieces. Times are embedded as Jet #yyyy-MM-dd
            // HH:mm:ss# literals.
            string incx = "SELECT * FROM T_Inform  WHERE   fisdelete=0 AND  fid IN(SELECT fid " +
                                                 "  FROM  t_inform WHERE  fstarttime < #" + nowtime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                                                 "  AND fendtime > #" + nowtime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                                                 " ) AND (fcountry=?" +
                                                 "  OR fprovince=?" +
                                                 "  OR fcity=?" +
                                                 "  OR flevel=?" +
                                                 "  OR ftype=?" +
                                                 "  OR fposition=?" +
                                                 "  OR ftrade=?" +
                                                 "  OR fworkinglife=?" +
                                                 "  OR frecord=?" +
                                                 "  OR fsex=?" +
                                                 "  OR fage=?" + strSqlfmetierarea + strSqlcare + ")  ORDER BY fupdatetime DESC";
            DataSet dsx = new DataSet();
            // The reader keeps its connection open until the using block disposes it, after Load
            // has copied every row into the T_Inform table.
            using (OleDbDataReader reader = AccessHelper.ExecuteReader(incx, parameters.ToArray()))
            {
                dsx.Load(reader, LoadOption.OverwriteChanges, "T_Inform");
            }

            if (ds != null)
            {
                ObservableCollection<Member> informlist = new ObservableCollection<Member>();
                for (int i = 0; i < dsx.Tables[0].Rows.Count; i++)
                {


                    informlist.Add(new Member()
                    {
                        Id = Convert.ToString(dsx.Tables[0].Rows[i]["fid"]),
                        Title = Convert.ToString(dsx.Tables[0].Rows[i]["ftitle"]),
                        Level = Convert.ToString(dsx.Tables[0].Rows[i]["fcontent"]),
                        DocType = Convert.ToString(dsx.Tables[0].Rows[i]["fcreatetime"])
                    });

                }
                // Assigning DataContext swaps in a whole new list instead of updating the existing
                // collection.
                dgInformList.DataContext = informlist;
            }

        }

        public void InitNotice()
        {
            // Returns without touching the grid when no user is logged in, so any earlier list
            // stays visible.
            if ((!SysUtil.IsLogin) || String.IsNullOrEmpty(SysUtil.UserCode))//用户未登录直接退出
                return;
            Inform inform = new Inform();
            DataSet ds = inform.GetInfromByUser();

            if (ds != null)
            {
                ObservableCollection<Member> informlist = new ObservableCollection<Member>();
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {


                    informlist.Add(new Member()
                    {
                        Id = Convert.ToString(ds.Tables[0].Rows[i]["fid"]),
                        Title = Convert.ToString(ds.Tables[0].Rows[i]["ftitle"]),
                        Level = Convert.ToString(ds.Tables[0].Rows[i]["fcontent"]),
                        DocType = Convert.ToString(ds.Tables[0].Rows[i]["fcreatetime"])
                    });

                }
                dgInformList.DataContext = informlist;
                // The empty-list message shows only when the result has no rows. If ds is null,
                // neither the grid nor the message changes.
                ucNoneMessage.Visibility = informlist.Count == 0 ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void InitNoticeBy()
        {
            DateTime nowtime = System.DateTime.Now;
            // Unlike InitNoticeEX, this applies no user targeting and uses inclusive bounds, so a
            // notice whose start or end time equals now still appears.
            string inc = "select * from t_inform where fisdelete=0 and fstarttime <= #" + nowtime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                                                 "  AND fendtime >= #" + nowtime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                                                 "  order by fupdatetime desc";
            DataSet ds = AccessHelper.ExecuteDataSet(inc);

            if (ds != null)
            {
                ObservableCollection<Member> informlist = new ObservableCollection<Member>();
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {


                    informlist.Add(new Member()
                    {
                        Id = Convert.ToString(ds.Tables[0].Rows[i]["fid"]),
                        Title = Convert.ToString(ds.Tables[0].Rows[i]["ftitle"]),
                        Level = Convert.ToString(ds.Tables[0].Rows[i]["fcontent"]),
                        DocType = Convert.ToString(ds.Tables[0].Rows[i]["fcreatetime"])
                    });

                }
                dgInformList.DataContext = informlist;
            }
        }

        private void btn_InformView_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The button's DataContext is taken to be the notice id itself, and its ToString is
            // passed on as the fid.
            object obj = btn.DataContext;
            SetViewInform(obj.ToString());

            // The log entry is written only after the detail is shown; an exception in
            // SetViewInform skips it.
            logmanager.myaction = MyAction.查看;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.SysLogContent = "我的通知查看";
            logmanager.Save();
        }

        private void btn_InformDelete_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            object obj = btn.DataContext;
            string ins = "update t_inform set fisdelete=1 where fid= ?";
            // Deletion only sets fisdelete to 1, and InitNoticeEX and InitNoticeBy both filter on
            // fisdelete=0. Convert.ToInt32 throws if the DataContext text is not an integer.
            AccessHelper.ExecuteNonQuery(ins, new OleDbParameter("@fid", Convert.ToInt32(obj.ToString())));
            InitNotice();

            logmanager.myaction = MyAction.删除;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.SysLogContent = "我的通知删除";
            logmanager.Save();
        }

        private void dgInformList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Nothing opens when no row is selected. Otherwise the same detail view as the view
            // button appears, but no log entry is written.
            Member selectobj = dgInformList.SelectedItem as Member;
            if (selectobj != null)
            {
                SetViewInform(selectobj.Id);
            }
        }
    }
}

/*
 * Shows one knowledge-base article in a browser control, lets the user vote it up or down, and
 * saves the rendered HTML to a file. ShowMap must run first: it sets knowledgeid, which the vote
 * handlers pass on, and fills html, which the save button writes out. Each vote also records an
 * action through the shared LogManager.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EM.Client.Common;
namespace EM.Client
{
    /// <summary>
    /// Map.xaml 的交互逻辑
    /// </summary>
    public partial class Map : Window
    {
        public Map()
        {
            InitializeComponent();
        }

        public Member member { get; set; }

        public string knowledgeid = string.Empty;
        private string html = string.Empty;
        public LogManager logmanager = new LogManager();
        /// <param name="fid">知识库ID</param>
        public void ShowMap(string fid)
        {
            knowledgeid = fid;
            EM.Client.Cls.Knowledge kn = new EM.Client.Cls.Knowledge();
            long id;
            // A non-numeric fid leaves id at 0, so the query runs with fid = 0 rather than
            // throwing.
            long.TryParse(knowledgeid, out id);
            DataSet ds = kn.GetDataSet("t_Knowledge", "where fid = " + id);
            if (ds.Tables[0].Rows.Count > 0)
            {
                lblTitle.Content = Convert.ToString(ds.Tables[0].Rows[0]["ftitle"]);
                lblAuthor.Content = "作者：" + Convert.ToString(ds.Tables[0].Rows[0]["fauthor"]) + "  发布时间：" + Convert.ToDateTime(ds.Tables[0].Rows[0]["fcreatetime"]).ToLongDateString();
                string strBody = Convert.ToString(ds.Tables[0].Rows[0]["fbody"]);

                // Relative image paths in the stored body are made absolute, because a page loaded
                // from a string has no base address to resolve them against.
                strBody = strBody.Replace("/UploadFiles/image/", "http://www.images.example:89/UploadFiles/image/");

                // Exposes a helper bound to this window to scripts running in the loaded page.
                wb.ObjectForScripting = new ObjectForScriptHelper(this);

                html = ConvertExtendedASCII(strBody);
                wb.NavigateToString(html);
            }
        }

        #region ConvertExtendedASCII
        /// <summary>
        /// Replaces each character above code 127 with a numeric entity, so 'é' (233) becomes
        /// "&amp;#233;" and NavigateToString receives only ASCII; the result is built up one
        /// character at a time.
        /// </summary>
        private static string ConvertExtendedASCII(string HTML)
        {
            string retVal = "";
            char[] s = HTML.ToCharArray();
            foreach (char c in s)
            {
                if (System.Convert.ToInt32(c) > 127)
                {
                    retVal += "&#" + System.Convert.ToInt32(c) + ";";
                }
                else
                {
                    retVal += c;
                }
            }
            return retVal;
        }
        #endregion

        private void imgCai_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Increments the article's oppose count, then logs the vote with an empty keyword and
            // attribute.
            KnwledgeCommon.UpdateKnowledgebyName(knowledgeid, "foppose");//踩一下

            logmanager.myaction = MyAction.踩一下;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }

        private void imgDing_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            KnwledgeCommon.UpdateKnowledgebyName(knowledgeid, "fsupport");//顶一下

            logmanager.myaction = MyAction.顶一下;
            logmanager.SysLogKeyword = "";
            logmanager.SysLogAttr = "";
            logmanager.Save();
        }

        private void wb_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            object doc = wb.Document;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "Html Files(*.html)|*.html|所有文件(*.*)|*.*";
            sfd.FilterIndex = 0;
            sfd.RestoreDirectory = true;
            sfd.Title = "文件保存路径";
            sfd.FileName = null;
            sfd.ShowDialog();

            // Cancelling the dialog leaves FileName empty, so nothing is written.
            string fileName = sfd.FileName;            
            if (!string.IsNullOrEmpty(fileName))
            {
                System.IO.File.WriteAllText(fileName, html);
            }
        }
    

    }

}

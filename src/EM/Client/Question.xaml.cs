/*
 * Dialog that lets the current user submit a feedback question. The constructor fills comboBox1
 * with question type names. Clicking OK checks type, title and content in that order, derives the
 * next t_feedback id from the current maximum, saves one row through FeedBack, then closes.
 */
using System;
using System.Linq;
using System.Xml;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using EM.Client.Cls;
using EM.Client.Common;

namespace EM.Client
{
    /// <summary>
    /// Question.xaml 的交互逻辑
    /// </summary>
    public partial class Question : Window
    {
        public Question()
        {
            InitializeComponent();
            // Any failure while loading types is swallowed, which leaves the combo box empty so OK
            // can never get past the type check.
            try
            {
                QuestionType questionType = new QuestionType();
                XmlNodeList types = questionType.GetQuestionTypeList();
                foreach (XmlNode node in types)
                {
                    comboBox1.Items.Add(node.InnerText);
                }
            }
            catch { }

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (comboBox1.SelectedIndex < 0)
            {
                MessageBox.Show("请选择问题类型！"); return;
            }
            if (txtTitle.Text.Trim() == "")
            {
                MessageBox.Show("请填写标题！"); return;
            }
            string strCtx=txtCtx.Text.Trim();
            if (strCtx == "")
            {
                MessageBox.Show("请填写内容！"); return;
            }
            FeedBack feedBack = new FeedBack();
            // The new id is max(fid) + 1, so 41 gives 42; an empty table yields a null that fails
            // int.Parse, and the catch falls back to 1.
            string sql = " select max(fid) from t_feedback";
            DataSet ds = AccessHelper.ExecuteDataSet(sql);
            string strfid = "1";
            if (ds != null)
            {
                try
                {
                    int fid = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                    fid += 1;
                    strfid = fid.ToString();
                }
                catch { strfid = "1"; }
            }
            string strUserID = SysUtil.UserId;
            // Text values are single-quoted with embedded quotes doubled, the user id goes in
            // unquoted, both timestamps use the current culture's default format, and fstate
            // starts at 0.
            feedBack.Save("t_feedback", "fid,ftype, freason, fcontent,fcreatorid,ffbcreatetime,fupdatetime,fstate",
                strfid+",'" + comboBox1.SelectedValue.ToString().Replace("'", "''") + "','" + txtTitle.Text.Trim().Replace("'", "''") + "','" + strCtx.Replace("'", "''") + "',"+strUserID+",'" +
                System.DateTime.Now.ToString() + "','" + System.DateTime.Now.ToString() + "',0");
            MessageBox.Show("提交成功!");
            this.Close();

        }
    }
}

/*
 * Static helpers for knowledge records. SetLogoImage picks an icon path from a file's extension.
 * The two update methods add one to a numeric column of the T_Knowledge row whose fid matches.
 * UpdateKnowledgebyName writes the new value through the WCF ServiceClient with TransData, also
 * stamping fupdatetime, and then issues the same change through Knowledge.Update.
 * UpdateKnowledgeDown reads and writes only through Knowledge. Both methods place fid unquoted in
 * the where clause and use name as a column name.
 */
using EM.Client.Cls;
using EM.Client.Common;
using EM.Client.WcfServiceReference;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace EM.Client
{
    public class KnwledgeCommon
    {
        #region 根绝类型设置logo图片的路径
        /// <summary>
        /// Sets strlogo only when it is empty and a file name is given, choosing by the lowercased
        /// extension; for example "Plan.PDF" gives ".pdf" and the pdf icon, and an unknown or
        /// missing extension falls back to the Word icon.
        /// </summary>
        public static void SetLogoImage(ref string strlogo, string strfoldname)
        {
            if (strlogo == string.Empty)
            {
                if (strfoldname != string.Empty)
                {
                    string Extstr = "";
                    try
                    {
                        // Any exception here leaves Extstr empty, which then takes the default
                        // branch.
                        Extstr = System.IO.Path.GetExtension(strfoldname).ToLower();
                    }
                    catch { }
                    //找出文件的扩展名
                    switch (Extstr)
                    {
                        case ".doc":
                        case ".docx":
                            strlogo = "skin\\office\\word.png";
                            break;
                        case ".ppt":
                        case ".pptx":
                            strlogo = "skin\\office\\powerpoint.png";
                            break;
                        case ".rar":
                            strlogo = "skin\\office\\rar.png";
                            break;
                        case ".pdf":
                            strlogo = "skin\\office\\pdf.png";
                            break;
                        case ".xlsx":
                        case ".xls":
                            strlogo = "skin\\office\\excel.png";
                            break;
                        default:
                            strlogo = "skin\\office\\word.png";
                            break;
                    }
                }
            }
        }
        #endregion
        #region 更新
        /// <summary>
        /// 更新Knowledge的字段 那个值 加1
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="name"></param>
        public static void UpdateKnowledgebyName(string fid,string name)
        {
            // The stored value is parsed and incremented: "7" becomes 8, while an empty or
            // unparsable value counts as 0 and becomes 1.
            try
            {

                ServiceClient client = new ServiceClient();
                DataSet ds = client.GetDataSet("T_Knowledge", "where fid=" + fid);
                // When no row matches fid, nothing is written.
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
                    // TransData sends the changed DataSet, with the new count and timestamp, back
                    // for the T_Knowledge table.
                    client.TransData(ds, "T_Knowledge");
                    Knowledge know = new Knowledge();
                    // The same count is then written again through Knowledge as a direct column
                    // update.
                    know.Update("T_Knowledge",name+"="+filecount,"where fid="+fid);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so callers cannot tell whether the increment
                // happened.
                LogFileManager.AppendLog("错误信息:" + e.Message);
            }
        }
        /// <summary>
        /// Same increment as UpdateKnowledgebyName, but it only goes through Knowledge, leaves
        /// fupdatetime untouched and has no try/catch, so failures reach the caller.
        /// </summary>
        public static void UpdateKnowledgeDown(string fid, string name)
        {
            Knowledge know = new Knowledge();
            DataSet ds = know.GetDataSet("T_Knowledge", "where fid=" + fid);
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
                know.Update("T_Knowledge",name+"="+filecount,"where fid="+fid);
            }
        }
        #endregion
    }
}

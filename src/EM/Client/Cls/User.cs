/*
 * Stores and reads rows of t_user through AccessHelper: Save prepends the next free uid and passes
 * the row to the three-argument Save overload, and GetUserByUserCode fetches rows matching
 * SysUtil.UserCode.
 */
using System;
using System.Data;
using EM.Client.Common;

namespace EM.Client.Cls
{
    public class User : CBase
    {
        public User()
            : base()
        {


        }


        public void Save(string fields, string values)
        {
            try
            {
                string sql1 = " select max(uid) from t_user";

                DataSet ds = AccessHelper.ExecuteDataSet(sql1);
                // On an empty table max yields NULL, which prints as an empty string, so uid stays
                // 1; otherwise a max of 41 gives 42.
                string uid = "1";

                if (ds.Tables[0].Rows.Count > 0)
                {
                    string maxUid = ds.Tables[0].Rows[0][0].ToString();
                    if (!string.IsNullOrEmpty(maxUid))
                    {
                        int uidint = int.Parse(maxUid);
                        uid = (uidint + 1).ToString();
                    }
                }

                fields = "uid," + fields;
                values = uid + "," + values;

                Save("t_user", fields, values);
            }
            catch (Exception e)
            {
                // Any failure, including a non-numeric max, is only logged and never rethrown.
                LogFileManager.AppendLog("用户保存错误：" + e.Message);
            }
        }

        public DataSet GetUserByUserCode()
        {
            // A null UserCode becomes empty, and each single quote is doubled to stay inside the
            // SQL literal.
            string userCode = ("" + SysUtil.UserCode).Replace("'", "''");
            string where = " where fusercode = '" + userCode + "'";
            string sql = "select * from t_user" + where;

            return AccessHelper.ExecuteDataSet(sql);
        }
    }
}

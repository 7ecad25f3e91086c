/*
 * Finds the notices that apply to the signed-in user. GetInfromByUser reads the user's profile row
 * through User and turns each profile field into an OR condition. It then runs one query through
 * AccessHelper against T_Inform, keeping undeleted notices whose time window contains the current
 * moment, newest update first. SqlNumber turns each numeric profile value into a literal for that
 * query.
 */
using System;
using System.Globalization;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Forms;
using System.Net.Mail;
using EM.Client.Common;
using EM.Client.Cls;

namespace EM.Client.Cls
{
    public class Inform : CBase
    {


        public DataSet GetInfromByUser()
        {
            // Taken once so both window bounds are compared against the same instant.
            DateTime UpdateTime = DateTime.Now;
            User user = new User();
            DataSet dsUser = user.GetUserByUserCode();
            // A user with no profile row yields null rather than an empty DataSet, so callers must
            // check for null.
            if (dsUser.Tables[0].Rows.Count==0)
            {
                return null;
            }
            string flevel=Convert.ToString( dsUser.Tables[0].Rows[0]["flevel"]);
            string fcountry = Convert.ToString(dsUser.Tables[0].Rows[0]["fcountry"]);
            string fprovince = Convert.ToString(dsUser.Tables[0].Rows[0]["fprovince"]);
            string fcity = Convert.ToString(dsUser.Tables[0].Rows[0]["fcity"]);
            string ftype = Convert.ToString(dsUser.Tables[0].Rows[0]["ftype"]);
            string ftrade = Convert.ToString(dsUser.Tables[0].Rows[0]["ftrade"]);
            string fposition = Convert.ToString(dsUser.Tables[0].Rows[0]["fposition"]);
            string fworkinglife = Convert.ToString(dsUser.Tables[0].Rows[0]["fworkinglife"]);
            string frecord = Convert.ToString(dsUser.Tables[0].Rows[0]["frecord"]);
            string fmetierarea = Convert.ToString(dsUser.Tables[0].Rows[0]["fmetierarea"]);
            string fcare = Convert.ToString(dsUser.Tables[0].Rows[0]["fcare"]);
            string fsex = Convert.ToString(dsUser.Tables[0].Rows[0]["fsex"]);
            string fage = Convert.ToString(dsUser.Tables[0].Rows[0]["fage"]);

            // Each non-empty item of the semicolon-separated list becomes one LIKE condition;
            // "a;b;" gives " OR fmetierarea like '%a%' OR fmetierarea like '%b%'", and the
            // trailing empty item is skipped. Single quotes are doubled so they stay inside the
            // SQL string literal.
            string[] strfmetierarea = fmetierarea.Split(';');
            string strSqlfmetierarea = "";
            if (strfmetierarea!=null)
            {
                foreach (string fmet in strfmetierarea)
                {
                    if (!string.IsNullOrEmpty(fmet))
                    {
                        strSqlfmetierarea = strSqlfmetierarea + " OR fmetierarea like '%" + fmet.Replace("'", "''") + "%'";
                    }
                }
            }
            // The care list is handled the same way as the area list above.
            string[] strcare = fcare.Split(';');
            string strSqlcare = "";
            if (strcare != null)
            {
                foreach (string fc in strcare )
                {
                    if (!string.IsNullOrEmpty(fc))
                    {
                        strSqlcare = strSqlcare + "  OR fcare like '%" + fc.Replace("'", "''") + "%'";
                    }
                }
            }
            // The # marks are Access date-literal delimiters. The field conditions are joined by
            // OR, so a notice matches when any single field equals the user's value. A NULL
            // produced by SqlNumber never compares equal, so that field simply drops out of the
            // match.
            string strSql = "SELECT * FROM T_Inform  WHERE   fisdelete=0 AND " +
                " fid"+
                " IN(SELECT fid" +
                "  FROM" +
                "  t_inform" +
                " WHERE" +
                "  fstarttime < #" + UpdateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                "  AND fendtime > #" + UpdateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#" +
                " )" +
                " AND (fcountry=" + SqlNumber(fcountry) +
                "  OR fprovince=" + SqlNumber(fprovince) +
                "  OR fcity=" + SqlNumber(fcity) +
                "  OR flevel=" + SqlNumber(flevel) +
                "  OR ftype=" + SqlNumber(ftype) +
                "  OR fposition=" + SqlNumber(fposition) +
                "  OR ftrade=" + SqlNumber(ftrade) +
                "  OR fworkinglife=" + SqlNumber(fworkinglife) +
                "  OR frecord=" + SqlNumber(frecord) +
                "  OR fsex=" + SqlNumber(fsex) +
                "  OR fage=" + SqlNumber(fage) +
                strSqlfmetierarea+
                strSqlcare+
                ")  ORDER BY fupdatetime DESC";

            return AccessHelper.ExecuteDataSet(strSql);
        }

        /// <summary>
        /// Parses with the invariant culture and allows surrounding spaces and thousands
        /// separators, so " 3 " becomes 3 and "1,000" becomes 1000. Empty or non-numeric input
        /// becomes the SQL keyword NULL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

    }

}

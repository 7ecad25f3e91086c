/*
 * Records, per table name, when that table was last updated, replacing any earlier T_TimeUpdate
 * row for the same name.
 */
using System;
using System.Data.OleDb;

namespace EM.Client.Cls
{
    public class TimeUpdate:CBase
    {
        public TimeUpdate() { }

        /// <summary>
        /// 记录表的最后更新时间（T_TimeUpdate）
        /// </summary>
        public void Save(string tableName, DateTime updateTime)
        {
            // Deleting before inserting means repeated saves for one name replace its row rather
            // than add another.
            AccessHelper.ExecuteNonQuery("delete from T_TimeUpdate where ftablename = ?", new OleDbParameter("@ftablename", tableName));
            // OleDb binds ? placeholders by position, not by parameter name, so the parameter
            // order must match the column list; the time is stored as 24-hour text.
            AccessHelper.ExecuteNonQuery("insert into T_TimeUpdate (ftablename, fupdatetime) values (?, ?)",
                new OleDbParameter("@ftablename", tableName), new OleDbParameter("@fupdatetime", updateTime.ToString("yyyy-MM-dd HH:mm:ss")));
        }
    }
}

/*
 * Provides the shared data-access methods that the client's table classes inherit. Each method
 * builds a SQL statement by joining a table name with text fragments from the caller, then passes
 * it to AccessHelper. Selects return a DataSet, while inserts and updates return nothing. Callers
 * supply the where text with its own where keyword, or an empty string to get all rows.
 */
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace EM.Client.Cls
{
    /// <summary>
    /// 基类，所有类都必须继承
    /// </summary>
    public class CBase
    {
        /// <summary>
        /// 获得DataSet根据表名和条件
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="where">条件</param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string tableName, string where)
        {
            // For GetDataSet("t_city", "") this yields "select * from t_city " and so returns
            // every row; a non-empty where must begin with the where keyword itself.
            string sql = "select * from " + tableName+" "+where;
            return AccessHelper.ExecuteDataSet(sql);
        }
        /// <summary>
        /// 获得DataSet根据sql
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            return AccessHelper.ExecuteDataSet(sql);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="fields">字段</param>
        /// <param name="values">值</param>
        public virtual void Save(string tableName, string fields, string values)
        {
            // fields and values are placed verbatim inside the parentheses, so values must already
            // be quoted and comma-separated in the same order as fields.
            string sql = "insert into " + tableName + "(" + fields + ") values(" + values + ")";
            AccessHelper.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="values">值</param>
        /// <param name="where">条件</param>
        public virtual void Update(string tableName, string values, string where)
        {
            // values is an already formatted assignment list such as fname='x',fid=1; an empty
            // where applies the update to every row of the table.
            string sql = "update " + tableName + " set " + values + " " + where;
            AccessHelper.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="where">条件</param>
        /// <returns></returns>
        public virtual bool IsExist(string tableName, string where)
        {
            bool res = false;
            // Any failure, such as a bad table name or query, is swallowed, so false means either
            // no matching row or an error.
            try
            {
                string sql = "select * from " + tableName + " " + where;
                DataSet set = AccessHelper.ExecuteDataSet(sql);
                if(set.Tables[0].Rows.Count>0)
                {
                    res = true;
                }
            }
            catch
            {

            }
            return res;
        }
    }
}

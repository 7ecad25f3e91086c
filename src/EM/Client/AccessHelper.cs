/*
 * Wraps OLE DB access to the Jet database file ecfo.mdb in the application's base directory. Each
 * method opens its own connection from ConnString and runs one SQL statement, either returning
 * results or performing a write. IsExist builds on ExecuteDataSet. Every failure is written
 * through LogFileManager.AppendLog and then rethrown, so callers still see the exception.
 * ExecuteReader returns an open reader whose connection closes only when the caller closes or
 * disposes that reader; the other methods release their connection before returning.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Data;

namespace EM.Client
{
    /// <summary>
    /// Access 数据库访问帮助类
    /// </summary>
    public class AccessHelper
    {
        /// <summary>
        /// Built once per process from the application's base directory, so the .mdb file must sit
        /// beside the executable. Because this is a public static field, changing it affects every
        /// later call in the process.
        /// </summary>
        public static string ConnString = "Provider=Microsoft.Jet.OleDB.4.0;Data Source=" + System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ecfo.mdb;Persist Security Info=False;Jet OLEDB:Database Password=;";
        /// <summary>
        /// 通过标识库中是否存在记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fid"></param>
        /// <returns></returns>
        public static bool IsExist(string tableName, string fid)
        {
            // Both arguments are spliced into the SQL text as given, and fid has no quotes around
            // it. For example, IsExist("T_Inform", "5") runs select * from T_Inform where fid = 5.
            string sql = "select * from " + tableName + " where fid = " + fid;
            DataSet ds = ExecuteDataSet(sql);
            // ExecuteDataSet either returns a DataSet or throws, so true means the first result
            // table holds at least one matching row.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 从一个字典（KeyValuePairs）集构造sql参数序列
        /// </summary>
        /// <param name="dict">包含参数名称(Key)和参数值(Value)的字典集合</param>
        /// <returns>参数序列</returns>
        public static OleDbParameter[] DictToSqlParam(IDictionary dict)
        {
            OleDbParameter[] sqlParams = null;
            // A null or empty dictionary yields null rather than an empty array. The ExecuteReader
            // and ExecuteNonQuery overloads below accept null and then attach no parameters.
            if (dict == null || dict.Keys.Count == 0)
                return sqlParams;
            ArrayList paramList = new ArrayList();
            foreach (DictionaryEntry kv in dict)
            {
                //构造参数
                string key = kv.Key.ToString();
                object o = kv.Value;
                // Each entry becomes one parameter named by its key's string form. OLE DB binds ?
                // markers by position, so the dictionary's enumeration order decides which marker
                // each value fills.
                paramList.Add(new OleDbParameter(key, o));
            }
            sqlParams = new OleDbParameter[paramList.Count];
            // Copies the ArrayList into a typed array holding exactly one OleDbParameter per
            // dictionary entry.
            Array.Copy(paramList.ToArray(typeof(OleDbParameter)), 0, sqlParams, 0, paramList.Count);
            return sqlParams;
        }
        /// <summary>
        /// 执行查询，返回数据读取器
        /// </summary>
        public static OleDbDataReader ExecuteReader(string sql)
        {
            OleDbConnection conn = new OleDbConnection(AccessHelper.ConnString);
            try
            {
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                if (conn.State == ConnectionState.Closed) conn.Open();
                // CloseConnection ties the connection's lifetime to the returned reader, so the
                // caller must dispose the reader to release the database. A using block here would
                // close the connection before the caller could read anything.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException e)
            {
                // When execution fails no reader exists to close the connection, so it is closed
                // here before the error is logged and rethrown.
                conn.Close();
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
            catch (Exception e)
            {
                conn.Close();
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
        }
        /// <summary>
        /// 执行带参数的查询，返回数据读取器
        /// </summary>
        public static OleDbDataReader ExecuteReader(string sql, params OleDbParameter[] oledbparams)
        {
            OleDbConnection connOle = new OleDbConnection(AccessHelper.ConnString);
            try
            {
                OleDbCommand cmdOle = new OleDbCommand(sql, connOle);
                if (oledbparams != null)
                {
                    foreach (OleDbParameter parm in oledbparams)
                    {
                        if (parm != null)
                        {
                            // Null input values become DBNull.Value, so a null argument reaches
                            // the database as SQL NULL. Null entries in the array are skipped
                            // entirely.
                            if (((parm.Direction == ParameterDirection.InputOutput) || (parm.Direction == ParameterDirection.Input)) &&
                         (parm.Value == null))
                            {
                                parm.Value = DBNull.Value;
                            }
                            // Parameters are attached in array order, which is the order the ?
                            // markers in sql are filled.
                            cmdOle.Parameters.Add(parm);
                        }
                    }
                }
                if (connOle.State == ConnectionState.Closed) connOle.Open();
                return cmdOle.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException e)
            {
                connOle.Close();
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
            catch (Exception e)
            {
                connOle.Close();
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
        }

        public static void ExecuteNonQuery(string sql)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(AccessHelper.ConnString))
                {
                    OleDbCommand cmd = new OleDbCommand(sql, conn);
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (OleDbException dbe)
            {
                LogFileManager.AppendLog(dbe.Message);
                throw dbe;
            }
            catch (Exception e)
            {
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// 对数据库进行增、删、改操作
        /// 不能进行select操作
        /// </summary>
        public static void ExecuteNonQuery(string sql, params OleDbParameter[] oledbparams)
        {
            try
            {
                using (OleDbConnection connOle = new OleDbConnection(AccessHelper.ConnString))
                {
                    OleDbCommand cmdOle = connOle.CreateCommand();

                    cmdOle.CommandText = sql;
                    // Unlike the reader overload, parameters are attached unchanged here: a null
                    // Value is not converted to DBNull, and null array entries are not skipped.
                    if (connOle.State == ConnectionState.Closed) connOle.Open();
                    cmdOle.CommandType = CommandType.Text;
                    if (oledbparams != null)
                    {
                        for (int i = 0; i < (oledbparams.Length); i++)
                        {

                            cmdOle.Parameters.Add(oledbparams[i]);
                        }
                    }
                    cmdOle.ExecuteNonQuery();
                    connOle.Close();
                }
            }
            catch (OleDbException dbe)
            {
                LogFileManager.AppendLog(dbe.Message);
                throw dbe;
            }
            catch (Exception e)
            {
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
        }

        public static DataSet ExecuteDataSet(string sql)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(AccessHelper.ConnString))
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // The DataSet filled here is disconnected, so it stays usable after the using
                    // blocks dispose the adapter and the connection. The unnamed result lands in
                    // Tables[0], which is what callers index.
                    using (OleDbDataAdapter adapter = new OleDbDataAdapter(sql, conn))
                    {
                        DataSet ds = new DataSet();
                        adapter.Fill(ds);
                        return ds;
                    }
                }
            }
            catch (OleDbException dbe)
            {
                LogFileManager.AppendLog(dbe.Message);
                throw dbe;
            }
            catch (Exception e)
            {
                LogFileManager.AppendLog(e.Message);
                throw e;
            }
        }
    }
}

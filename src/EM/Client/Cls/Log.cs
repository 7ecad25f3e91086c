using System;
using System.Data.OleDb;

namespace EM.Client.Cls
{
    /// <summary>
    /// 操作日志（T_Log）
    /// </summary>
    public class Log : CBase
    {
        public void Save(string ip, string model, string keyword, string attr, string content, string action, string data, string result, string source, string usercode)
        {
            object[] values = { ip, model, keyword, attr, content, action, data, result, source, usercode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            OleDbParameter[] parameters = new OleDbParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                parameters[i] = new OleDbParameter("@p" + i, values[i] ?? DBNull.Value);
            }
            AccessHelper.ExecuteNonQuery("insert into T_Log (fip, fmodel, fkeyword, fattr, fcontent, faction, fdata, fresult, fsource, fusercode, fcreatetime) values (?,?,?,?,?,?,?,?,?,?,?)", parameters);
        }
    }
}

/*
 * Holds the fields of one log entry, which callers set before calling Save. Save writes them as
 * one space-joined line through LogFileManager.AppendLog and, only while SysUtil.IsLogin is true,
 * also passes them to the Cls.Log instance's Save.
 */
using EM.Client.Common;

namespace EM.Client
{
    public class LogManager
    {
        public Cls.Log log = new Cls.Log();
        public SysModel sysmodel;
        public MyAction myaction;
        public Resource resource = Resource.按属性检索;
        public Result result;
        public string SysLogContent = "";
        public string SysLogData = "";
        public string SysLogKeyword = "";
        public string SysLogAttr = "";
        public string SysLogSource = "";

        /// 保存日志信息
        public void Save()
        {
            // sysmodel, myaction and result are converted with ToString without any check, so they
            // need values before Save runs.
            string logText = SysUtil.ip + " " + sysmodel.ToString() + " " + SysLogKeyword + " "
                 + SysLogAttr + " " + SysLogContent + " " + myaction.ToString() + " " + SysLogData
                 + " " + result.ToString() + " " + SysLogSource + " " + SysUtil.UserCode;

            LogFileManager.AppendLog(logText);
            // The file append always happens, but this second write is skipped when no user is
            // logged in.
            if (SysUtil.IsLogin)
            {
                log.Save(SysUtil.ip, sysmodel.ToString(), SysLogKeyword, SysLogAttr, SysLogContent, myaction.ToString(), SysLogData
                           , result.ToString(), SysLogSource, SysUtil.UserCode);
            }
        }

    }
}

/*
 * Appends timestamped lines to File.txt in the application's base directory. A shared lock makes
 * writers on different threads take turns, and any write error is dropped so logging never throws
 * to the caller.
 */
using System;
using System.Text;
using System.IO;

namespace EM.Client
{
    /// <summary>
    /// 程序运行日志操作
    /// </summary>
    public class LogFileManager
    {
        static string LogFileName
        {
            get
            {
                return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "File.txt");
            }
        }

        public static object objLog=new object();

        public static bool bWrite = false;
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="log"></param>
        public static void AppendLog(string log)
        {
            lock(objLog)
            {  
                try
                {
                    // Each entry is the local time as year-month-day
                    // hour:minute:second.milliseconds, then two spaces, the message and CRLF,
                    // written as UTF-16.
                    string logmsg = String.Format("{0:yyyy-MM-dd HH:mm:ss.fff}  {1}\r\n", DateTime.Now, log);
                    File.AppendAllText(LogFileName, logmsg, Encoding.Unicode);
                }
                catch (Exception ex)
                {

                }
            }      
        }
    }
}

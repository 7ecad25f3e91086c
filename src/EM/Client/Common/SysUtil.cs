using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace EM.Client.Common
{
    /// <summary>
    /// 当前登录用户和本机信息
    /// </summary>
    public class SysUtil
    {
        /// <summary>
        /// 本机 IPv4 地址（写日志用）
        /// </summary>
        public static string ip = GetIp();

        public static string UserCode { get; set; }

        public static string UserName { get; set; }

        public static string UserId { get; set; }

        public static string Password { get; set; }

        public static bool IsLogin { get; set; }

        private static string GetIp()
        {
            try
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                if (address != null)
                {
                    return address.ToString();
                }
            }
            catch { }
            return IPAddress.Loopback.ToString();
        }
    }
}

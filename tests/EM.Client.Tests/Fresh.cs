using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EM.Client;
using EM.Client.Common;
using Xunit;

// The tests share the client's static state (connection string, logged-in user, settings file).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EM.Client.Tests
{
    /// <summary>Each test gets a database of its own, no logged-in user, and the shipped settings back afterwards.</summary>
    public abstract class Fresh : IDisposable
    {
        protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "emtest-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string settings = Path.Combine(AppContext.BaseDirectory, "SysConfig.xml");
        private readonly string shipped;

        protected Fresh()
        {
            shipped = File.ReadAllText(settings);
            AccessHelper.ConnString = "Provider=Microsoft.Jet.OleDB.4.0;Data Source=" + Path.Combine(Folder, "ecfo.mdb") + ";Persist Security Info=False;";
            SysUtil.UserCode = null;
            SysUtil.UserName = null;
            SysUtil.UserId = null;
            SysUtil.IsLogin = false;
        }

        /// <summary>The client's log, File.txt (UTF-16), as it stands.</summary>
        protected static string LogText()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "File.txt");
            return File.Exists(path) ? File.ReadAllText(path, Encoding.Unicode) : "";
        }

        /// <summary>An http address on a loopback port that is free now.</summary>
        protected static string FreeAddress()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        protected static void Exec(string sql)
        {
            AccessHelper.ExecuteNonQuery(sql);
        }

        public void Dispose()
        {
            File.WriteAllText(settings, shipped);
            Directory.Delete(Folder, true);
        }
    }
}

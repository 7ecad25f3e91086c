using System;
using System.IO;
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

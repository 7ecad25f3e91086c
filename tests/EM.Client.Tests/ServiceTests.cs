using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using EM.Client.Cls;
using EM.Client.WcfServiceReference;
using EM.Server;
using Xunit;

namespace EM.Client.Tests
{
    public class ServiceTests : Fresh
    {
        private readonly string database;
        private readonly ServiceStandIn service;

        public ServiceTests()
        {
            database = Path.Combine(Folder, "service.db");
            string address = FreeAddress() + "Service";
            service = new ServiceStandIn(address, database);
            new SysConfig().SetElement("service", address);
        }

        private void OnService(string sql)
        {
            using (OleDbConnection db = new OleDbConnection("Data Source=" + database))
            {
                db.Open();
                new OleDbCommand(sql, db).ExecuteNonQuery();
            }
        }

        private string Support(DataSet ds)
        {
            return Convert.ToString(ds.Tables[0].Rows[0]["fsupport"]);
        }

        [Fact]
        public void VoteCountsUpOnTheServiceAndLocally()
        {
            OnService("insert into T_Knowledge (fid, ftitle, fsupport) values (3, '报表', 5)");
            Exec("insert into T_Knowledge (fid, ftitle, fsupport) values (3, '报表', 5)");

            KnwledgeCommon.UpdateKnowledgebyName("3", "fsupport");

            Assert.Equal("6", Support(new ServiceClient().GetDataSet("T_Knowledge", "where fid=3")));
            Assert.Equal("6", Support(new Knowledge().GetDataSet("T_Knowledge", "where fid=3")));

            service.Dispose();
            KnwledgeCommon.UpdateKnowledgebyName("3", "fsupport");
            Assert.Equal("6", Support(new Knowledge().GetDataSet("T_Knowledge", "where fid=3")));
            Assert.Contains("错误信息:", LogText());
        }

        [Fact]
        public void LoginFetchesTheUserRowFromTheService()
        {
            OnService("insert into t_user (uid, fusercode, fpassword, fnickname) values (7, 'far@b.com', 'pw', '远方')");

            DataSet ds = new ServiceClient().GetDataSet("t_user", "where fusercode = 'far@b.com'");
            Assert.Equal(("7", "pw", "远方"), (Convert.ToString(ds.Tables[0].Rows[0]["uid"]), Convert.ToString(ds.Tables[0].Rows[0]["fpassword"]), Convert.ToString(ds.Tables[0].Rows[0]["fnickname"])));
            Assert.Empty(new ServiceClient().GetDataSet("t_user", "where fusercode = 'nobody@b.com'").Tables[0].Rows);
            service.Dispose();
        }
    }
}

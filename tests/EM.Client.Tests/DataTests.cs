using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using EM.Client.Cls;
using EM.Client.Common;
using Xunit;

namespace EM.Client.Tests
{
    public class DataTests : Fresh
    {
        private static string Day(int days)
        {
            return "#" + DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss") + "#";
        }

        private static string[] Column(DataSet ds, string name)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r[name])).ToArray();
        }

        [Fact]
        public void RegisterGivesTheNextUidAndTheWindowsQueriesFindTheUser()
        {
            // RegisterWindow.btnOK_Click: the same fields and quoting.
            User user = new User();
            user.Save("fusercode, fpassword,fupdatetime", "'a@b.com','pw','" + DateTime.Now.ToString() + "'");
            user.Save("fusercode, fpassword,fupdatetime", "'o''neil@b.com','p''w','" + DateTime.Now.ToString() + "'");

            Assert.Equal(new[] { "1", "2" }, Column(user.GetDataSet("t_user", "order by uid"), "uid"));
            // duplicate e-mail check and login check
            Assert.Single(user.GetDataSet("t_user", "where fusercode = 'a@b.com'").Tables[0].Rows);
            DataSet login = user.GetDataSet("t_user", "where fusercode = 'o''neil@b.com' and fpassword='p''w'");
            Assert.Equal("2", Column(login, "uid").Single());
            Assert.Empty(user.GetDataSet("t_user", "where fusercode = 'a@b.com' and fpassword='wrong'").Tables[0].Rows);
        }

        [Fact]
        public void NoticesAreTheActiveOnesMeantForTheUserNewestFirst()
        {
            Exec("insert into t_user (uid, fusercode, fcountry, fcity, fmetierarea) values (1, 'u@b.com', 86, 10, '2;5')");
            string columns = "insert into T_Inform (fid, ftitle, fstarttime, fendtime, fisdelete, fcountry, fmetierarea, fupdatetime) values ";
            Exec(columns + "(1, 'for China', " + Day(-1) + ", " + Day(1) + ", 0, 86, '', " + Day(-3) + ")");
            Exec(columns + "(2, 'deleted', " + Day(-1) + ", " + Day(1) + ", 1, 86, '', " + Day(-3) + ")");
            Exec(columns + "(3, 'expired', " + Day(-9) + ", " + Day(-8) + ", 0, 86, '', " + Day(-3) + ")");
            Exec(columns + "(4, 'for others', " + Day(-1) + ", " + Day(1) + ", 0, 1, '1', " + Day(-2) + ")");
            Exec(columns + "(5, 'for area 5', " + Day(-1) + ", " + Day(1) + ", 0, 1, '1;5', " + Day(-2) + ")");

            Assert.Null(new Inform().GetInfromByUser());
            SysUtil.UserCode = "u@b.com";
            Assert.Equal(new[] { "5", "1" }, Column(new Inform().GetInfromByUser(), "fid"));
        }

        [Fact]
        public void FavouritesQueriesReturnWhatWasStored()
        {
            Exec("insert into T_Knowledge (fid, ftitle, ftype, foldname, flogo, fsize, fbasetype) values (5, '报表', '知识文档', 'a.doc', 'logo.png', 2048, '财务')");
            Exec("insert into T_MyStore (fkid, fuserid, fbasetype, ftitle, fsize, frecommend, fdesc) values (5, 1, '财务', '我的报表', 2048, 4, '年度')");
            Exec("insert into T_MyStore (fkid, fuserid, fbasetype, ftitle) values (5, 2, '其他', 'x')");

            // UCMyStore.MyStore and listbox_MyStore_SelectionChanged
            Assert.Equal(new[] { "财务" }, Column(new MyStore().GetDataSet("select distinct fbasetype from T_MyStore where fuserid=1"), "fbasetype"));
            DataRow row = AccessHelper.ExecuteDataSet("select * from v_mystore where mystore.fbasetype = '财务' and fuserid=1").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(("5", "我的报表", "2048", "4", "知识文档", "年度", "a.doc", "logo.png"),
                (Convert.ToString(row["fkid"]), Convert.ToString(row["mystore.ftitle"]), Convert.ToString(row["mystore.fsize"]), Convert.ToString(row["mystore.frecommend"]),
                 Convert.ToString(row["ftype"]), Convert.ToString(row["fdesc"]), Convert.ToString(row["foldname"]), Convert.ToString(row["knowledge.flogo"])));

            // UCMyStore.DownSaveKnowledge queues the document; it is not done yet
            Exec("INSERT INTO T_KnowledgeDownload (fknowledgeid,fuserid,ffilesize, fknowledgename, flink, flocaladdress, flogo ,fthreadstate,fbasetype) values (5,1,2048,'报表','a.doc','a.doc','logo.png',2,'财务')");
            DataSet queued = AccessHelper.ExecuteDataSet("select * from T_KnowledgeDownload where fknowledgeid=5");
            Assert.Equal(("1", "0"), (Column(queued, "fid").Single(), Column(queued, "fstate").Single()));
            Assert.Empty(AccessHelper.ExecuteDataSet("select * from T_KnowledgeDownload where  fstate=1 and fknowledgeid=5").Tables[0].Rows);
        }

        [Fact]
        public void KnowledgeDetailListsComeBackInOrderAndDownloadsCount()
        {
            for (int i = 1; i <= 5; i++)
            {
                Exec("insert into T_Knowledge (fid, ftitle, fkeyword, frecommend, fdownloadcount) values (" + i + ", 'k" + i + "', '税务;审计', " + (i % 2 + 3) + ", 7)");
                Exec("insert into t_interrelatedAD (fid, ftitle, flink, fupdatetime) values (" + i + ", 'ad" + i + "', 'http://127.0.0.1/" + i + "', " + Day(-i) + ")");
            }
            // UCKnowledgeDetailed.GetRecommendAbort and GetT_InterrelatedAD
            Assert.Equal(new[] { "1", "3", "5" }, Column(AccessHelper.ExecuteDataSet("select  top 3 *  from (select * from  t_Knowledge   where  fkeyword like '%审计%'  order by frecommend desc,fid asc)"), "fid"));
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column(AccessHelper.ExecuteDataSet(" select top 4 * from  (select * from t_interrelatedAD order by fupdatetime desc)"), "fid"));

            KnwledgeCommon.UpdateKnowledgeDown("3", "fdownloadcount");
            Assert.Equal(new[] { "8" }, Column(new Knowledge().GetDataSet("T_Knowledge", "where fid=3"), "fdownloadcount"));
        }

        [Fact]
        public void ActivityLogGoesToTheFileAndToTheDatabaseOnlyWhenLoggedIn()
        {
            LogManager manager = new LogManager() { sysmodel = SysModel.我的收藏, myaction = MyAction.下载 };
            manager.SysLogContent = "anonymous " + Guid.NewGuid();
            manager.Save();
            Assert.Contains(manager.SysLogContent, LogText());
            Assert.Empty(new Log().GetDataSet("T_Log", "").Tables[0].Rows);

            SysUtil.UserCode = "u@b.com";
            SysUtil.IsLogin = true;
            manager.SysLogContent = "下载的文档是：报表";
            manager.Save();
            DataRow row = new Log().GetDataSet("T_Log", "").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(("我的收藏", "下载", "下载的文档是：报表", "u@b.com"),
                (Convert.ToString(row["fmodel"]), Convert.ToString(row["faction"]), Convert.ToString(row["fcontent"]), Convert.ToString(row["fusercode"])));
        }

        [Fact]
        public void ProfileListsFollowTheCountryAndTheSavedProfileReadsBack()
        {
            Exec("insert into t_province (fid, fname, fcountryid) values (11, '广东', 1)");
            Exec("insert into t_province (fid, fname, fcountryid) values (21, '加州', 2)");
            Exec("insert into t_city (fid, fname, fprovinceid) values (111, '深圳', 11)");
            Exec("insert into t_user (uid, fusercode) values (1, 'u@b.com')");

            // UCUserInformation: country -> province -> city, then UpdateUser
            Assert.Equal(new[] { "广东" }, Column(new Provence().GetDataSet("t_province", " where fcountryid=" + 1), "fname"));
            Assert.Equal(new[] { "深圳" }, Column(new City().GetDataSet("t_city", " where fprovinceid=" + 11), "fname"));
            new User().Update("t_user", "fnickname='小王',flevel='3',ftype='0',fusername='王',fsex='男',fage='18-25岁',ftelephone='',fmobile='',fqq='',fmsn='',funit='', fblog='',fcountry=1,fprovince=11,fcity=111,ftrade=0,fposition=0,fworkinglife=0,fmetierarea='2;5',fcare='1',fmetierareavalue='审计;税务',fcarevalue='财务',frecord=0,fschool='',fupdatetime='" + DateTime.Now + "'", "where fusercode='u@b.com'");

            SysUtil.UserCode = "u@b.com";
            DataRow row = new User().GetUserByUserCode().Tables[0].Rows[0];
            Assert.Equal(("小王", "3", "111", "2;5", "男"), (Convert.ToString(row["fnickname"]), Convert.ToString(row["flevel"]), Convert.ToString(row["fcity"]), Convert.ToString(row["fmetierarea"]), Convert.ToString(row["fsex"])));
        }

        [Fact]
        public void FeedbackIsStoredInTheFeedbackTable()
        {
            // Question.btnOK_Click
            new FeedBack().Save("t_feedback", "fid,ftype, freason, fcontent,fcreatorid,ffbcreatetime,fupdatetime,fstate",
                "1,'功能建议','标题','内容',1,'" + DateTime.Now.ToString() + "','" + DateTime.Now.ToString() + "',0");
            Assert.Equal("1", AccessHelper.ExecuteDataSet(" select max(fid) from t_feedback").Tables[0].Rows[0][0].ToString());
            Assert.Equal(new[] { "功能建议" }, Column(new FeedBack().GetDataSet("t_feedback", ""), "ftype"));
        }

        [Fact]
        public void ClassifyExistenceAndErrors()
        {
            Exec("insert into T_AttributeValue (fid, faid, fvalue) values (1, 1, '财务')");
            Exec("insert into T_AttributeValue (fid, faid, fvalue) values (2, 1, '税务')");
            Exec("insert into T_AttributeValue (fid, faid, fvalue) values (3, 2, '其他')");
            Exec("insert into T_Knowledge (fid, fisrecommend) values (1, 1)");
            Exec("insert into T_KnowledgeAtrribute (fid, fknowledgeid, faid, favid) values (1, 1, 1, 2)");

            AttributeValue value = new AttributeValue();
            Assert.Equal(new[] { "财务", "税务" }, Column(value.GetClassify(), "fvalue"));
            Assert.Equal(new[] { "税务" }, Column(value.GetRecommendClassify(), "fvalue"));

            CBase cbase = new CBase();
            Assert.True(cbase.IsExist("T_AttributeValue", "where fvalue = '财务'"));
            Assert.False(cbase.IsExist("T_AttributeValue", "where fvalue = '无'"));
            Assert.False(cbase.IsExist("t_nosuchtable", ""));

            OleDbException error = Assert.ThrowsAny<OleDbException>(() => AccessHelper.ExecuteDataSet("select * from t_missing"));
            Assert.Contains(error.Message, LogText());
        }
    }
}

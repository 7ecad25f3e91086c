using System.Linq;
using System.Xml;
using Xunit;

namespace EM.Client.Tests
{
    public class FilesTests : Fresh
    {
        [Fact]
        public void SettingsThatTheScreensSaveComeBack()
        {
            SysConfig config = new SysConfig();
            config.SetElement("dictionary", "/tmp/下载");
            config.SkinName = "skin_003.jpg";
            config.SaveSkin();

            SysConfig again = new SysConfig();
            Assert.Equal("/tmp/下载", again.GetElement("dictionary"));
            Assert.Equal("skin_003.jpg", again.SkinName);
            Assert.Equal("", again.GetElement("nosuchsetting"));
            Assert.Equal("127.0.0.1", again.GetSmtpServer());
        }

        [Fact]
        public void TableInfoListsTheFieldsOfAKnownTableOnly()
        {
            TableInfo info = new TableInfo();
            XmlNodeList fields = info.GetFieldList("t_user");
            Assert.Equal("fusercode", fields[0].InnerText);
            Assert.Contains("fpassword", fields.Cast<XmlNode>().Select(f => f.InnerText));
            Assert.Null(info.GetFieldList("t_nosuchtable"));
            Assert.Equal("t_user", info.GetTableList()[0].Attributes["name"].Value);
        }

        [Fact]
        public void QuestionTypesAndAgesLoad()
        {
            Assert.Equal("功能建议", new QuestionType().GetQuestionTypeList()[0].InnerText);
            Assert.Equal(5, new Age().GetAgeList().Count);
        }
    }
}

using System;
using System.Xml;

namespace EM.Client
{
    /// <summary>
    /// 系统配置（程序目录下的 SysConfig.xml）
    /// </summary>
    public class SysConfig
    {
        XmlFiles xml;

        /// <summary>
        /// 皮肤图片名称，SaveSkin 保存
        /// </summary>
        public string SkinName { get; set; }

        public SysConfig()
        {
            xml = new XmlFiles(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "SysConfig.xml");
            SkinName = GetElement("skin");
        }

        /// <summary>
        /// 读取配置项，不存在时返回空字符串
        /// </summary>
        public string GetElement(string name)
        {
            XmlNode node = xml.FindNode("config/" + name);
            return node == null ? "" : node.InnerText;
        }

        /// <summary>
        /// 写入配置项并立即保存
        /// </summary>
        public void SetElement(string name, string value)
        {
            xml.FindNode("config/" + name).InnerText = value;
            xml.Save(xml.XmlFileName);
        }

        public void SaveSkin()
        {
            SetElement("skin", SkinName);
        }

        public string GetSmtpServer()
        {
            return GetElement("smtpserver");
        }

        public string GetSmtpUser()
        {
            return GetElement("smtpuser");
        }

        public string GetSmtpPwd()
        {
            return GetElement("smtppwd");
        }
    }
}

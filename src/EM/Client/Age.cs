/*
 * Loads Age.xml from the application base folder once, at construction, and keeps it in memory;
 * GetAgeList returns the item elements under its root age element.
 */
using System;
using System.Xml;

namespace EM.Client
{
    public class Age
    {
        public String FileName { get; set; }

        XmlDocument doc;

        public Age()
        {
            FileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Age.xml";
            doc = new XmlDocument();
            doc.Load(FileName);
        }

        public XmlNodeList GetAgeList()
        {
            XmlNode node = doc.SelectSingleNode("age");
            XmlNodeList list = node.SelectNodes("item");
            return list;
        }

    }
}

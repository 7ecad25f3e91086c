/*
 * Loads TableInfo.xml from the application base folder at construction and answers queries for its
 * table elements and for the field elements of a named table.
 */
using System;
using System.Xml;

namespace EM.Client
{
    public class TableInfo
    {
        public String FileName { get; set; }

        XmlDocument doc;

        public TableInfo()
        {
            FileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "TableInfo.xml";
            doc = new XmlDocument();
            doc.Load(FileName);
        }

        public XmlNodeList GetTableList()
        {
            XmlNode node = doc.SelectSingleNode("tables");
            XmlNodeList list = node.SelectNodes("table");
            return list;
        }

        public XmlNodeList GetFieldList(string tableName)
        {
            #region GetFieldList
            try
            {
                XmlNode node = doc.SelectSingleNode("tables");
                // Finds the first table at any depth below the root whose name attribute equals
                // tableName; if none matches, table is null and the catch turns that into a null
                // result.
                XmlNode table = node.SelectSingleNode("descendant::table[@name='" + tableName + "']");
                XmlNodeList fields = table.SelectNodes("field");
                return fields;
            }
            catch { }
            #endregion
            return null;
        }

    }
}

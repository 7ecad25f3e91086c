/*
 * Wraps an XmlDocument that is loaded from a file path at construction and adds XPath helpers
 * returning a node, its text, or its children.
 */
using System.Xml;

namespace EM.Client
{
    public class XmlFiles : XmlDocument
    {
        private string _xmlFileName;
        public string XmlFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }
        public XmlFiles(string xmlFile)
        {
            this.XmlFileName = xmlFile;
            // Setting the resolver to null stops external DTDs and entities from being fetched
            // during Load.
            this.XmlResolver = null;
            this.Load(xmlFile);  
        }

        public XmlNode FindNode(string xPath)
        {
            XmlNode n = this.SelectSingleNode(xPath);
            return n;
        }

        public string GetNodeValue(string xPath)
        {
            // The XPath must match a node, since a null result throws on the next line;
            // GetNodeList has the same requirement.
            XmlNode n = this.SelectSingleNode(xPath);

            return n.InnerText;
        }

        public XmlNodeList GetNodeList(string xPath)
        {
            XmlNodeList nl = this.SelectSingleNode(xPath).ChildNodes;
            return nl;
        }
    }
}

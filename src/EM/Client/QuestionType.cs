/*
 * Reads QuestionType.xml from the application's base directory once, at construction, and keeps
 * the parsed document. GetQuestionTypeList then returns the item nodes found directly under the
 * root questiontypes element.
 */
using System;
using System.Xml;
using EM.Client;

namespace EM.Client
{
    /// <summary>
    /// 问题类型
    /// </summary>
    public class QuestionType
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        //XML文档
        private XmlDocument doc;

        /// <summary>
        /// 加载问题类型
        /// </summary>
        public QuestionType()
        {
            // Built by plain concatenation, so this relies on ApplicationBase already ending with
            // a directory separator.
            FileName = AppDomain.CurrentDomain.SetupInformation.
                ApplicationBase + "QuestionType.xml";
            doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            // Load throws if the file is missing or is not well-formed XML, so a bad file makes
            // construction fail.
            doc.Load(FileName);
        }

        /// <summary>
        /// 获取问题类型
        /// </summary>
        /// <returns></returns>
        public XmlNodeList GetQuestionTypeList()
        {
            // The root element must be named questiontypes. Only its direct item children are
            // returned, in document order.
            XmlNode selectNode = doc.SelectSingleNode("questiontypes");
            XmlNodeList userlist = selectNode.SelectNodes("item");
            return userlist;
        }
    }//end class
}//end namespace

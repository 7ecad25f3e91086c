/*
 * Holds one knowledge-base entry as a plain set of string properties. Values such as size, level,
 * update time and download count are also kept as text, with no parsing or validation here.
 */
namespace EM.Client
{
    /// <summary>
    /// 知识库信息
    /// </summary>
    public class Member
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Size { get; set; }

        public string Level { get; set; }

        public string DocIcon { get; set; }

        public string DocType { get; set; }

        public string Content  { get; set; }

        public string Desc { get; set; }

        public string DownLogoIcon { get; set; }
        public string UpdateTime { get; set; }

        /// <summary>
        /// Like Size and UpdateTime, the count is a string, so any arithmetic or sorting on it
        /// needs a conversion first.
        /// </summary>
        public string Downloadcount { get; set; }
    }

}

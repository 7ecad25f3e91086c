/*
 * Reads attribute values from T_AttributeValue through AccessHelper and returns each query result
 * as a whole DataSet, always for the attribute with faid 1.
 */
using System.Linq;
using System.Data;

namespace EM.Client.Cls
{
    public class AttributeValue:CBase
    {
        public AttributeValue() { }


        public DataSet GetClassify()
        {
            string strsql="select * from T_AttributeValue where faid = 1";
            return AccessHelper.ExecuteDataSet(strsql);
        }
        public DataSet GetRecommendClassify()
        {
            // Keeps only values that T_KnowledgeAtrribute links, under faid 1, to knowledge rows
            // flagged fisrecommend = 1.
            string strsql =
@"select * from T_AttributeValue where fid in
(
select distinct favid from T_KnowledgeAtrribute
where 
fknowledgeid in (select fid from T_Knowledge where fisrecommend = 1)
and faid = 1
)";
            return AccessHelper.ExecuteDataSet(strsql);
        }
    }
}

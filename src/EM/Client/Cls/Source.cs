/*
 * Source type with no members beyond those it inherits from CBase.
 */
namespace EM.Client.Cls
{
    public class Source : CBase
    {
        public Source()
        { 
        
        }
    }
}

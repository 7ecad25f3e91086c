/*
 * Record type that adds nothing to what it inherits from CBase.
 */
namespace EM.Client.Cls
{
    public class Record : CBase
    {
        public Record()
        { 
        
        }
    }
}

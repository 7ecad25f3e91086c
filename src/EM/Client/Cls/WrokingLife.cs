/*
 * WrokingLife type that adds no members to what CBase provides.
 */
namespace EM.Client.Cls
{
    public class WrokingLife : CBase
    {
        public WrokingLife()
        { 
        
        }
    }
}

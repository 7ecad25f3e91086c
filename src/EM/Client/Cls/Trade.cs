/*
 * Trade type with no members of its own; its behavior comes from CBase.
 */
namespace EM.Client.Cls
{
    public class Trade : CBase
    {
        public Trade()
        { 
        
        }

    }
}

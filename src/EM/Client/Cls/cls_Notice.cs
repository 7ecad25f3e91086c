/*
 * Notice record type; it adds nothing beyond the CBase base class.
 */
using EM.Client.Common;

namespace EM.Client.Cls
{
    public class Notice : CBase
    {
        public Notice()
            : base()
        {


        }



    }
}

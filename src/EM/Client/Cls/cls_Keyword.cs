/*
 * Keyword record type; all behaviour comes from the CBase base class.
 */
using EM.Client.Common;

namespace EM.Client.Cls
{
    public class Keyword : CBase
    {
        public Keyword()
            : base()
        {


        }

    }
}

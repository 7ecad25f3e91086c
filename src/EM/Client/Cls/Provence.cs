/*
 * Declares Provence as a CBase subclass with no members of its own.
 */
namespace EM.Client.Cls
{
    public class Provence : CBase
    {
        public Provence()
            : base()
        {
        }
    }
}

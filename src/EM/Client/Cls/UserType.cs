/*
 * Declares UserType as a CBase subclass with no members of its own.
 */
namespace EM.Client.Cls
{
    public class UserType : CBase
    {
        public UserType()
            : base()
        {
        }
    }
}

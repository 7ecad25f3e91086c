/*
 * Declares Expense as a CBase subclass with no members of its own.
 */
namespace EM.Client.Cls
{
    public class Expense : CBase
    {
        public Expense()
            : base()
        {
        }
    }
}

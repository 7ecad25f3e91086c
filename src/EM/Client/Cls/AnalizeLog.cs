/*
 * Declares an empty CBase subclass with only a parameterless constructor.
 */
namespace EM.Client.Cls
{
    public class AnalizeLog:CBase
    {
        public AnalizeLog() { }
    }
}

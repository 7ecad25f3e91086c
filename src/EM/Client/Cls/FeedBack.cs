/*
 * Empty subclass of CBase that adds only a parameterless constructor.
 */
namespace EM.Client.Cls
{
    public class FeedBack:CBase
    {
        public FeedBack()
        { }
    }
}

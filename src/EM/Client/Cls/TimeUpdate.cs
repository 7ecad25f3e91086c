namespace EM.Client.Cls
{
    public class TimeUpdate:CBase
    {
        public TimeUpdate() { }

        
    }
}

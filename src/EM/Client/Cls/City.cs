namespace EM.Client.Cls
{
    /// <summary>
    /// 城市
    /// </summary>
    public class City : CBase
    {
    }
}

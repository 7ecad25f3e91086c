namespace EM.Client.Cls
{
    /// <summary>
    /// 国家
    /// </summary>
    public class Country : CBase
    {
    }
}

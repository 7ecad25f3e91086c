namespace EM.Client.Cls
{
    /// <summary>
    /// 从事领域
    /// </summary>
    public class MetierArea : CBase
    {
    }
}

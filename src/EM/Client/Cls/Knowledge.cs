namespace EM.Client.Cls
{
    /// <summary>
    /// 知识库
    /// </summary>
    public class Knowledge : CBase
    {
    }
}

using System.IO;

namespace Utility.DownLoad
{
    /// <summary>
    /// 下载文件：地址、大小、起止位置和数据流
    /// </summary>
    public interface IDownLoadFile
    {
        long FileSize { get; }

        long StartPoint { get; }

        long EndPoint { get; }

        string FileAdress { get; }

        Stream GetFileStream();
    }
}

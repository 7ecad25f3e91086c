/*
 * Defines an empty outer class that holds the event-argument type and delegate for a second
 * download; the arguments carry the downloaded size, the file size, a row index and a source id.
 */
using System;

namespace Utility.DownLoad
{
    /// <summary>
    /// 记录下载完成后的事件参数。
    /// </summary>
    public class MyDownLoadEventArgs
    {

        public MyDownLoadEventArgs()
        { }

        /// <summary>
        /// 二次下载丢包事件发送的参数。
        /// </summary>
        public class MySecondDownLoadEventArgs : EventArgs
        {
            public readonly long downLoadSize;

            public readonly long fileSize;

            public readonly int rowIndex;

            public readonly int sourceId;

            public MySecondDownLoadEventArgs(long downLoadSize, long fileSize, int rowIndex, int sourceId)
            {
                this.downLoadSize = downLoadSize;
                this.fileSize = fileSize;
                this.rowIndex = rowIndex;
                this.sourceId = sourceId;
            }
        }

        /// <summary>
        /// Handler signature for events raised with MySecondDownLoadEventArgs, whose readonly
        /// fields are set only by its constructor.
        /// </summary>
        public delegate void MySecondDownLoadEventHandler(Object sender, MyDownLoadEventArgs.MySecondDownLoadEventArgs e);

    }
}

/*
 * Carries one download-progress snapshot to SecondDownLoadEventHandler subscribers: bytes
 * downloaded, file size, speed and two time spans, each fixed once by the constructor because
 * every field is readonly.
 */
using System;

namespace Utility.DownLoad
{
    public class DownLoadEventArgs
    {
        /// <summary>
        /// 文件下载事件委托
        /// </summary>
        public delegate void SecondDownLoadEventHandler(object sender, SecondDownLoadEventArgs e);
        public class SecondDownLoadEventArgs : EventArgs
        {
            public readonly long downLoadSize;
            public readonly TimeSpan useTime;
            public readonly TimeSpan allTime;
            public readonly double speed;
            public readonly long fileSize;


            /// <summary>
            /// Arguments are stored as given, without range checks.
            /// </summary>
            public SecondDownLoadEventArgs(long downLoadSize, TimeSpan useTime, TimeSpan allTime, double speed, long fileSize)
            {
                this.downLoadSize = downLoadSize;
                this.useTime = useTime;
                this.allTime = allTime;
                this.speed = speed;
                this.fileSize = fileSize;
            }
        }


    }
}

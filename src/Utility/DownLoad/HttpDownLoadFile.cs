/*
 * Sends an HTTP GET for a byte range of a remote file as soon as it is constructed, then exposes
 * the response stream and the range bounds. A caller constructs the object and then reads from
 * GetFileStream.
 */
using System;
using System.IO;
using System.Net;

namespace Utility.DownLoad
{
    public class HttpDownLoadFile : IDownLoadFile
    {
        private string _fileAdress;
        private long _fileSize;
        private long _startPoint, _endPoint;
        private System.IO.Stream stream;

        public HttpDownLoadFile(string fileAdress)
            : this(fileAdress, 0L)
        { }

        public HttpDownLoadFile(string fileAdress, long startPoint)
            : this(fileAdress, startPoint, long.MaxValue)
        { }

        public HttpDownLoadFile(string fileAdress, long startPoint, long endPoint)
        {
            // Newlines are stripped before the address is checked, so an address copied with a
            // line break still parses.
            fileAdress = fileAdress.Replace("\n", "");

            if (startPoint < 0)
                throw new System.ArgumentOutOfRangeException("StartPoint不能小于0.");

            if (endPoint < startPoint)
                throw new System.ArgumentOutOfRangeException("EndPoint不能小于StartPoint. ");

            this._fileAdress = fileAdress;
            this._startPoint = startPoint;
            this._endPoint = endPoint;

            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(new Uri(fileAdress));
            req.Method = "Get";
            req.Credentials = CredentialCache.DefaultCredentials;

            // The shorter constructors pass long.MaxValue as endPoint, which requests an open
            // range from startPoint to the end of the file.
            if (endPoint == long.MaxValue)
                req.AddRange(startPoint);
            else
                req.AddRange(startPoint, endPoint);

            try
            {

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                // ContentLength counts only the bytes returned in the range, so adding startPoint
                // gives the full size: starting at 1000 with 4000 bytes returned gives 5000.
                _fileSize = res.ContentLength + startPoint;
                stream = res.GetResponseStream();
            }
            catch (System.Exception err)
            {
                EM.Client.LogFileManager.AppendLog("下载时寻找服务器资源错误：" + err.Message);
            }
        }

        public long FileSize
        {
            get
            {
                return _fileSize;
            }
        }

        public long StartPoint
        {
            get
            {
                return _startPoint;
            }
        }

        public long EndPoint
        {
            get
            {
                return _endPoint;
            }
        }

        public string FileAdress
        {
            get
            {
                return _fileAdress;
            }
        }

        public System.IO.Stream GetFileStream()
        {
            return stream;
        }
    }

}

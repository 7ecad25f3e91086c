using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Utility.DownLoad;
using Xunit;

namespace EM.Client.Tests
{
    public class TransferTests : Fresh
    {
        private static readonly byte[] Content = Encoding.ASCII.GetBytes("0123456789abcdefghij");

        /// <summary>A file server on loopback that knows one file and honours "Range: bytes=N-".</summary>
        private static HttpListener FileServer(out string address)
        {
            address = FreeAddress();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    using (HttpListenerResponse response = context.Response)
                    {
                        if (context.Request.Url.AbsolutePath != "/UploadFiles/a.doc")
                        {
                            response.StatusCode = 404;
                            continue;
                        }
                        string range = context.Request.Headers["Range"];
                        int start = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
                        response.StatusCode = range == null ? 200 : 206;
                        response.ContentLength64 = Content.Length - start;
                        response.OutputStream.Write(Content, start, Content.Length - start);
                    }
                }
            });
            return listener;
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        [Fact]
        public void DownloadFetchesTheWholeFileOrTheRestFromAStartPoint()
        {
            string address;
            using (HttpListener server = FileServer(out address))
            {
                HttpDownLoadFile whole = new HttpDownLoadFile(address + "UploadFiles/a.doc");
                Assert.Equal(Content.Length, whole.FileSize);
                Assert.Equal(Content, ReadAll(whole.GetFileStream()));

                HttpDownLoadFile rest = new HttpDownLoadFile(address + "UploadFiles/a.doc", 5);
                Assert.Equal(Content.Length, rest.FileSize);
                Assert.Equal(Content.Skip(5).ToArray(), ReadAll(rest.GetFileStream()));

                HttpDownLoadFile missing = new HttpDownLoadFile(address + "UploadFiles/none.doc");
                Assert.Null(missing.GetFileStream());
                Assert.Contains("下载时寻找服务器资源错误", LogText());
            }
        }

        [Fact]
        public void ForgottenPasswordMailGoesToEachAddressWithTheConfiguredAccount()
        {
            List<string> lines = new List<string>();
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 25);
            smtp.Start();
            Task server = Task.Run(() =>
            {
                using (TcpClient client = smtp.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                        if (line.StartsWith("EHLO"))
                            writer.WriteLine("250-localhost\r\n250 AUTH LOGIN");
                        else if (line.StartsWith("AUTH"))
                            writer.WriteLine("334 UGFzc3dvcmQ6");
                        else if (lines[lines.Count - 2].StartsWith("AUTH"))
                            writer.WriteLine("235 OK");
                        else if (line == "DATA")
                            writer.WriteLine("354 go on");
                        else if (line.StartsWith("MAIL") || line.StartsWith("RCPT"))
                            writer.WriteLine("250 OK");
                        else if (line == ".")
                        {
                            writer.WriteLine("250 OK");
                            return;
                        }
                    }
                }
            });

            try
            {
                new EmailManager().SendEmail(new SysConfig().GetSmtpUser(), "客户端", "a@b.com;c@d.com", "取回密码", "你的密码是：pw");
            }
            finally
            {
                smtp.Stop();
            }
            server.Wait(5000);

            // AUTH LOGIN <user>, then the password, both base64
            int auth = lines.FindIndex(l => l.StartsWith("AUTH"));
            string Decoded(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text.Split(' ').Last()));
            Assert.Equal(("service@localhost", "password"), (Decoded(lines[auth]), Decoded(lines[auth + 1])));
            Assert.Contains("MAIL FROM:<service@localhost>", lines);
            Assert.Equal(new[] { "RCPT TO:<a@b.com>", "RCPT TO:<c@d.com>" }, lines.Where(l => l.StartsWith("RCPT")).ToArray());
        }
    }
}

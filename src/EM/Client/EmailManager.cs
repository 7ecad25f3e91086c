/*
 * Builds and sends one high-priority HTML email over SMTP, reading the server host, user and
 * password from SysConfig on every call.
 */
using System.Net;
using System.Net.Mail;

namespace EM.Client
{
    public class EmailManager
    {
        /// <param name="from">发件地址</param>
        /// <param name="to">收件地址以分：隔开</param>
        /// <param name="subject">邮件标题</param>
        /// <param name="body">邮件内容</param>
        public void SendEmail(string from, string fromDisplayName, string to, string subject, string body)
        {
            // 发送人地址
            MailMessage myMessage = new MailMessage();
            myMessage.From = new MailAddress(from, fromDisplayName);

            // 收件人地址
            myMessage.To.Clear();
            // The to string is split on semicolons, so "a@x;b@y" adds two recipients; a trailing
            // semicolon yields an empty entry, and MailAddress throws on an empty address.
            string[] toAddress = to.Split(';');
            foreach (string t in toAddress)
            {
                myMessage.To.Add(new MailAddress(t));
            }

            // 邮件内容
            myMessage.IsBodyHtml = true;
            myMessage.Subject = subject;
            myMessage.Body = body;
            myMessage.Priority = MailPriority.High;

            // 邮件服务器
            SmtpClient mySmtpClient = new SmtpClient();

            // 取得邮件服务器信息
            SysConfig configManager = new SysConfig();

            mySmtpClient.Host = configManager.GetSmtpServer();

            // The credentials come from config on each send, and Send runs synchronously, throwing
            // if the server refuses the message.
            mySmtpClient.Credentials = new NetworkCredential(configManager.GetSmtpUser(), configManager.GetSmtpPwd());
            mySmtpClient.Send(myMessage);
        }
    }
}

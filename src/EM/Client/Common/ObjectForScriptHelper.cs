/*
 * COM-visible object that page script can call through its public HtmlCmd method with a command
 * string. It keeps the window passed to its constructor and answers each command by showing two
 * message boxes: a fixed greeting, then the command text.
 */
using System.Runtime.InteropServices;
using System.Windows;
namespace EM.Client.Common
{
    /// <summary>
    /// 脚本交互后台对象
    /// </summary>
    [ComVisible(true)]//若不加上这个特性，会出现自己说的那种一级访问成功，二级访问出现异常而终止。
    public class ObjectForScriptHelper
    {
        /// <summary>
        /// Window handed in at construction.
        /// </summary>
        private Window window;

        public ObjectForScriptHelper(Window win)
        {
            this.window = win;
        }

        /// <summary>
        /// 处理网页命令的方法，供页面发送网页命令及参数
        /// </summary>
        /// <param name="cmd">交互命令</param>
        public void HtmlCmd(string cmd)
        {
            MessageBox.Show("hello world1");
            MessageBox.Show(cmd);
        }            
 
    }
}

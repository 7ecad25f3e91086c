/*
 * Enforces a single running instance: Startup claims a named system mutex, and if another process
 * already created it, the app exits at once.
 */
using System;
using System.Windows;

using System.Threading;

namespace EM.Client
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field so the owned mutex stays referenced for the app's lifetime.
        /// </summary>
        Mutex mutex;
        public App()
        {
            this.Startup += new StartupEventHandler(App_Startup);
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            bool ret = false;
            //初始化信号量
            mutex = new Mutex(true, "EM.Client", out ret);

            if (!ret)
            {
                System.Environment.Exit(0);
            }
        }

    }
}

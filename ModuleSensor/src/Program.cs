/*
 * Starts the application as a single instance: a named mutex decides whether FrmMain opens, and
 * the language type is read from Config.ini before that check.
 */
using System;
using System.Windows.Forms;
using ConfigHelper;
using System.Threading;   //多线程使用

namespace ModuleSensor
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool createNew = false;
            // createNew is false when another process already holds a mutex with
            // Application.ProductName as its name; the using block keeps this mutex until
            // Application.Run returns.
            using (Mutex mutex = new Mutex(true, Application.ProductName, out createNew))
            {
                string FileName = Application.StartupPath + "\\Config.ini";
                ReadWriteInI.Init(FileName);

                // byte.Parse accepts only 0 to 255, so other text or a larger number throws before
                // any window opens.
                Common.LanguageType = byte.Parse(ReadWriteInI.ReadString("SystemSetup", "LanguageType", "0"));

                if (createNew)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new FrmMain());
                }
                else
                {
                    MessageBox.Show("该程序已经在运行，不能重复启动");
                }
            }
        }
    }
}

/*
 * Appends lines stamped to the millisecond to Error.log in the application base folder; the shared
 * lock keeps two threads of this process from appending at the same time.
 */
using System;
using System.IO;

namespace EasyLog
{
    /// <summary>
    /// 运行日志，写在程序目录下的Error.log
    /// </summary>
    public static class Log
    {
        private static object lockobj = new object();

        /// <summary>
        /// 记录操作错误
        /// </summary>
        public static void OpError(string message)
        {
            lock (lockobj)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;

namespace XUtility
{
    public static class CFile
    {
        private static readonly object locker = new object();

        /// <summary>
        /// The log file; each WriteLog appends one time-stamped line to it.
        /// </summary>
        public static string LogFile { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XUtility", "log.txt");

        /// <summary>
        /// show also writes the line to the debug output. Safe from several threads.
        /// </summary>
        public static void WriteLog(string msg, bool show = true)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, msg);
            if (show)
                Debug.WriteLine(line);
            lock (locker)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFile)));
                File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }

        public static void WriteLog(string msg, Exception e, bool show = true)
        {
            WriteLog(string.Format("{0} {1}{2}{3}", msg, e.Message, Environment.NewLine, e.StackTrace), show);
        }
    }
}

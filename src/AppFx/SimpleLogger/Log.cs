/*
 * Appends one line per call to a log file in the user's temp folder. Every method funnels into
 * Write, which serialises callers with a lock and drops I/O errors.
 */
using System;
using System.IO;

namespace AlnoZa.SimpleLogger
{
    /// <summary>
    /// Appends time-stamped lines to a log file in the temp folder.
    /// </summary>
    public partial class Log
    {
        private readonly string path;
        private readonly object sync = new object();

        public Log(string name)
        {
            // For the name "app" the path is the temp folder plus "app.log"; no file exists until
            // the first write.
            path = Path.Combine(Path.GetTempPath(), name + ".log");
        }

        public string FileName
        {
            get { return path; }
        }

        public void trc(string message)
        {
            Write("TRC", message);
        }

        public void err(string message)
        {
            Write("ERR", message);
        }

        private void Write(string level, string message)
        {
            lock (sync)
            {
                try
                {
                    // Each call opens, appends and closes the file. An IOException, such as a lock
                    // held by another process, loses only this line, while other exceptions still
                    // propagate.
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }
    }

    public static class IncomingMessages
    {
        /// <summary>
        /// The leading space lets these be appended straight after a name.
        /// </summary>
        public const string Started = " started";
        public const string Finished = " finished";
    }
}

/*
 * Adds logging methods named after levels. Each one passes its message to Write with a
 * three-letter level tag, and every Is…Enabled property returns true, so no level is ever filtered
 * out.
 */
namespace AlnoZa.SimpleLogger
{
    public partial class Log
    {
        public bool IsTraceEnabled
        {
            get { return true; }
        }

        public bool IsDebugEnabled
        {
            get { return true; }
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Uses the same "TRC" tag as trc, so the two methods write identical lines.
        /// </summary>
        public void Trace(string message)
        {
            Write("TRC", message);
        }

        public void Debug(string message)
        {
            Write("DBG", message);
        }

        public void Info(string message)
        {
            Write("INF", message);
        }

        public void Error(string message)
        {
            Write("ERR", message);
        }
    }
}

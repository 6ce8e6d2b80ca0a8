using System;
using System.IO;
using System.Text;

namespace FileLogLib
{
    /// <summary>
    /// The program's file log: timestamped lines in one file per day inside the folder set by Path.
    /// Until Path is set, lines go to the trace listeners only.
    /// </summary>
    public static class FileLog
    {
        private static readonly object sync = new object();
        private static string path;
        private static string openFile;
        private static StreamWriter writer;

        public static string Path
        {
            get { return path; }
            set
            {
                lock (sync)
                {
                    CloseFile();
                    path = value;
                }
            }
        }

        public static void Debug(string text)
        {
            Write("DEBUG", text);
        }

        public static void Warning(string text)
        {
            Write("WARNING", text);
        }

        public static void Error(string text)
        {
            Write("ERROR", text);
        }

        public static void FlushAllFiles()
        {
            lock (sync)
            {
                if (writer != null)
                    writer.Flush();
            }
        }

        private static void Write(string level, string text)
        {
            DateTime now = DateTime.Now;
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", now, level, text);
            lock (sync)
            {
                if (string.IsNullOrEmpty(path))
                {
                    System.Diagnostics.Trace.WriteLine(line);
                    return;
                }
                try
                {
                    string file = System.IO.Path.Combine(path, now.ToString("yyyy-MM-dd") + ".log");
                    if (file != openFile)
                    {
                        CloseFile();
                        Directory.CreateDirectory(path);
                        writer = new StreamWriter(new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
                        writer.AutoFlush = true;
                        openFile = file;
                    }
                    writer.WriteLine(line);
                }
                catch (Exception ex)
                {
                    CloseFile();
                    System.Diagnostics.Trace.WriteLine(line + " (log file: " + ex.Message + ")");
                }
            }
        }

        private static void CloseFile()
        {
            if (writer != null)
            {
                try { writer.Dispose(); } catch (IOException) { }
            }
            writer = null;
            openFile = null;
        }
    }
}

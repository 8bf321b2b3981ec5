/*
 * Appends timestamped debug lines to one log file under the user's application-data folder. The
 * first time Active becomes true, a path named from that day's date is built, the folder and file
 * are created and a first line is written; any failure there turns logging back off. While
 * inactive, WriteLine does nothing, and write errors are ignored. WriteException passes an
 * exception's message and throwing method through WriteLine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace VSAid
{
    //
    //	Debug logging
    //
    class Logger
    {
        static bool m_active = false;
        /// <summary>
        /// Stays null until the first activation succeeds and is then kept, so turning logging off
        /// and on again reuses the same dated file.
        /// </summary>
        static string m_filePath = null;
        
        public static string LoggingFolder
        {
            get
            {
                string result = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                result = Path.Combine(result, Info.Company);
                result = Path.Combine(result, Info.ApplicationName);
                return result;
            }
        }
        
        public static bool Active
        {
            get {return m_active;}
            set
            {
                if (value != m_active)
                {
                    m_active = value;
                    if (value && m_filePath == null)        // FIRST TIME IS ACTIVE
                    {
                        string folder = Logger.LoggingFolder;
                        DateTime now = DateTime.Now;
                        // The name is the eight-digit year, month and day at activation plus
                        // ".log".
                        m_filePath = Path.Combine(folder, now.ToString("yyyyMMdd") + ".log");

                        try
                        {
                            Directory.CreateDirectory(folder);
                            if (!File.Exists(m_filePath))
                                using (File.Create(m_filePath)){ };
                            // This line is written because m_active was already set above.
                            WriteLine("Logging active");
                        }
                        catch (Exception)
                        {
                            m_active = false;
                            // Clearing both lets a later activation retry from the start.
                            m_filePath = null;
                        }
                    }
                }
            }
        }
        
        public static void WriteLine(string text)
        {
            if (Active)
            {
                try
                {
                    // Reopening per line means each entry reaches disk before the call returns.
                    using (StreamWriter sw = File.AppendText(m_filePath))
                    {
                        DateTime now = DateTime.Now;
                        sw.WriteLine("[" + now.ToString("HH:mm:ss") + "] " + text);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        
        public static void WriteException(Exception e)
        {
            StackTrace st = new StackTrace(e, true);
            StackFrame sf = st.GetFrame(0);
            // Frame 0 is where the exception was thrown; if the trace has no frames, only the
            // message is logged.
            if (sf == null)
                Logger.WriteLine("Exception: " + e.Message);
            else
                Logger.WriteLine(string.Format("Exception: {0} ({1})", e.Message, sf.GetMethod().ToString()));
        }
    }
}

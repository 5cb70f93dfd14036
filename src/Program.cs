/*
 * Wraps the executable part of one service's registry ImagePath in double quotes, leaving any
 * arguments after it outside the quotes, and appends any error to a log file.
 */
using System;

namespace CaltaLin
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Add quotes to the path in ImagePath Registry Key
                Microsoft.Win32.RegistryKey rk =
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\ZalbeLixPeripherals",true);
                string oldValue = rk.GetValue("ImagePath").ToString();
                // A match at index 10 gives 14, just past "exe"; no match gives -1+4=3, caught
                // below.
                int pathEnd = oldValue.IndexOf(".exe ", StringComparison.OrdinalIgnoreCase) + 4;
                if (pathEnd < 4)
                    pathEnd = oldValue.Length;
                // Values already starting with a quote stay unchanged, so repeated runs never add
                // a second pair.
                if (!oldValue.StartsWith("\""))
                    rk.SetValue("ImagePath", "\"" + oldValue.Substring(0, pathEnd) + "\"" + oldValue.Substring(pathEnd));
                rk.Close();
            }
            catch (Exception e)
            {
                // A missing key makes OpenSubKey return null, so failures land here and are logged
                // rather than thrown.
                LogTheMessage("Exception in modifying ZalbeLixPeripherals Image Path:" + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Appends a message to the log file of this patch.
        /// </summary>
        private static void LogTheMessage(string Mesg)
        {
            // Opens in append mode at the root of the current drive.
            System.IO.TextWriter logFile =
                new System.IO.StreamWriter(@"\CaltaLin.log",true);
            logFile.WriteLine(Mesg);
            logFile.Close();
        }
    }
}

// Stand-in for the add-on framework's logging (SBO.Logging), which no registry serves.
using System;

namespace SBO.Logging
{
    public static class Log
    {
        /// <summary>
        /// Writes the text as one timestamped line on standard output.
        /// </summary>
        public static void WriteDefaultLogEntry(string text)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, text);
        }
    }
}

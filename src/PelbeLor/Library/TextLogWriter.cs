using System;
using System.IO;
using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Appends a timed line to the log file of a name, in the persistent data folder.
    /// </summary>
    public static class TextLogWriter
    {
        public static void Write(string logName, string message)
        {
            string path = Path.Combine(Application.persistentDataPath, logName + ".log");
            File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
        }
    }
}

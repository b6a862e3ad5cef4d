using System;
using System.Diagnostics;

namespace Common
{
    /// <summary>
    /// Writes the application log through <see cref="Trace"/>, so each console chooses its own listeners.
    /// </summary>
    public static class Log
    {
        public enum Type
        {
            Info,
            Warning,
            Error
        }

        public static void Write(string message) => Write(Type.Info, message);

        public static void Write(Exception exception) => Write(Type.Error, exception.ToString());

        public static void Write(Type type, string message)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {type}: {message}");
        }
    }
}

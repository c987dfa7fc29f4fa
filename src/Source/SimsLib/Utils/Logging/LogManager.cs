/*
 * Hands out named loggers that write "Name: Message" lines to System.Diagnostics.Trace, and only
 * after Enable has been called; until then every Debug call is dropped.
 */
namespace S3ToolKit.Utils.Logging
{
    using System.Diagnostics;

    /// <summary>
    /// A named logger
    /// </summary>
    public interface ILog
    {
        void Debug(string Message);
    }

    /// <summary>
    /// Hands out loggers; once enabled, their messages go to System.Diagnostics.Trace
    /// </summary>
    public static class LogManager
    {
        public enum LogLevel
        {
            Debug
        }

        public static bool IsEnabled { get; private set; }

        public static LogLevel Level { get; set; }

        public static void Enable()
        {
            IsEnabled = true;
        }

        public static ILog GetLogger(string Name)
        {
            return new Logger(Name);
        }

        private class Logger : ILog
        {
            private readonly string Name;

            public Logger(string Name)
            {
                this.Name = Name;
            }

            public void Debug(string Message)
            {
                // IsEnabled is checked on each call, not when the logger is made, so loggers
                // obtained before Enable start writing as soon as it is called.
                if (IsEnabled)
                {
                    Trace.WriteLine(Name + ": " + Message);
                }
            }
        }
    }
}

// Stand-in for UnityEngine.Debug and its loggers (the engine is not here): the default handler writes to standard error.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);

        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }

        bool logEnabled { get; set; }

        void Log(LogType logType, object message);

        void Log(LogType logType, object message, Object context);

        void Log(LogType logType, string tag, object message);

        void Log(LogType logType, string tag, object message, Object context);

        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
        }

        public ILogHandler logHandler { get; set; }

        /// <summary>
        /// Only this flag gates output here; Unity's Logger also filters entries by filterLogType,
        /// which this stub lacks.
        /// </summary>
        public bool logEnabled { get; set; } = true;

        public void Log(LogType logType, object message)
        {
            Log(logType, message, null);
        }

        public void Log(LogType logType, object message, Object context)
        {
            if (logEnabled)
            {
                logHandler.LogFormat(logType, context, "{0}", Text(message));
            }
        }

        public void Log(LogType logType, string tag, object message)
        {
            Log(logType, tag, message, null);
        }

        public void Log(LogType logType, string tag, object message, Object context)
        {
            if (logEnabled)
            {
                logHandler.LogFormat(logType, context, "{0}: {1}", tag, Text(message));
            }
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (logEnabled)
            {
                logHandler.LogFormat(logType, context, format, args);
            }
        }

        public void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled)
            {
                logHandler.LogException(exception, context);
            }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message is Object o && !o ? "null" : message.ToString();
        }
    }

    /// <summary>Writes each entry on a line of standard error.</summary>
    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            Console.Error.WriteLine("[" + logType + "] " + string.Format(format, args));
        }

        public void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("[Exception] " + exception);
        }
    }

    public class Debug
    {
        public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());

        public static void Log(object message)
        {
            unityLogger.Log(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            unityLogger.Log(LogType.Log, message, context);
        }

        public static void LogWarning(object message)
        {
            unityLogger.Log(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            unityLogger.Log(LogType.Warning, message, context);
        }

        public static void LogError(object message)
        {
            unityLogger.Log(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            unityLogger.LogException(exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            unityLogger.LogException(exception, context);
        }
    }
}

/*
 * Forwards each Logger call to the given Unity ILogger at the matching LogType, after pointing
 * that logger at the given handler. Tagged calls use the logger's tag overload, and the exception
 * overload logs its message and then the exception as two separate entries.
 */
using System;

using UnityEngine;

namespace Commons.Unity.Logging
{
    /// <summary>
    /// Maps each level to a Unity LogType, as DefaultUnityDebugLogger does, without the debug
    /// level.
    /// </summary>
    public sealed class DefaultUnityLogger : UnityLogger
    {
        private readonly ILogger logger;

        public DefaultUnityLogger(ILogger logger, ILogHandler logHandler)
        {
            this.logger = logger;
            // Sets the handler on the very ILogger passed in, so anything else holding that object
            // now logs through logHandler too.
            this.logger.logHandler = logHandler;
        }

        public override void Info(object message)
        {
            logger.Log(LogType.Log, message);
        }

        public override void InfoT(string tag, object message)
        {
            logger.Log(LogType.Log, tag, message);
        }

        public override void Warn(object message)
        {
            logger.Log(LogType.Warning, message);
        }

        public override void WarnT(string tag, object message)
        {
            logger.Log(LogType.Warning, tag, message);
        }

        public override void Error(object message)
        {
            logger.Log(LogType.Error, message);
        }

        public override void ErrorT(string tag, object message)
        {
            logger.Log(LogType.Error, tag, message);
        }

        public override void ErrorT(string tag, object message, Exception e)
        {
            logger.Log(LogType.Error, tag, message);
            logger.LogException(e);
        }
    }
}

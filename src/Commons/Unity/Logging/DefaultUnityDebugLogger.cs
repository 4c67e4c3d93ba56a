/*
 * Adapts the UnityDebugLogger API onto a Unity ILogger, mapping Debug and Info to LogType.Log,
 * Warn to Warning and Error to Error. The T variants pass a tag through ILogger's tag overloads,
 * and the overloads taking an Object forward it as the log context. Exception overloads write the
 * message first and then the exception as a separate entry.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Commons.Unity.Logging
{
    public sealed class DefaultUnityDebugLogger : UnityDebugLogger
    {
        private readonly ILogger logger;

        /// <summary>
        /// The constructor replaces the handler on the supplied logger itself. If that instance is
        /// shared, for example Debug.unityLogger, every other user of it also starts writing
        /// through logHandler.
        /// </summary>
        public DefaultUnityDebugLogger(ILogger logger, ILogHandler logHandler)
        {
            this.logger = logger;
            this.logger.logHandler = logHandler;
        }

        public override void Debug(object message)
        {
            // Debug and Info produce identical output, so filtering by LogType cannot separate
            // them.
            logger.Log(LogType.Log, message);
        }

        public override void DebugT(string tag, object message)
        {
            logger.Log(LogType.Log, tag, message);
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

        /// <summary>
        /// The exception is logged untagged through LogException, so it appears as a second entry
        /// after the tagged message.
        /// </summary>
        public override void ErrorT(string tag, object message, Exception e)
        {
            logger.Log(LogType.Error, tag, message);
            logger.LogException(e);
        }

        public override void Debug(object message, Object context)
        {
            logger.Log(LogType.Log, message, context);
        }

        public override void DebugT(string tag, object message, Object context)
        {
            logger.Log(LogType.Log, tag, message, context);
        }

        public override void Info(object message, Object context)
        {
            logger.Log(LogType.Log, message, context);
        }

        public override void InfoT(string tag, object message, Object context)
        {
            logger.Log(LogType.Log, tag, message, context);
        }

        public override void Warn(object message, Object context)
        {
            logger.Log(LogType.Warning, message, context);
        }

        public override void WarnT(string tag, object message, Object context)
        {
            logger.Log(LogType.Warning, tag, message, context);
        }

        public override void Error(object message, Object context)
        {
            logger.Log(LogType.Error, message, context);
        }

        public override void ErrorT(string tag, object message, Object context)
        {
            logger.Log(LogType.Error, tag, message, context);
        }

        public override void ErrorT(string tag, object message, Exception e, Object context)
        {
            logger.Log(LogType.Error, tag, message, context);
            // Both entries receive the same context object, so selecting either one in the console
            // highlights that object.
            logger.LogException(e, context);
        }
    }
}

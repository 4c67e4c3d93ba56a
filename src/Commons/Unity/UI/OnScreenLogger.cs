using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Commons.Unity.UI
{
    /// <summary>
    /// An on-screen console: while enabled it stands in front of Debug.unityLogger's handler, shows
    /// the last MaxLines messages in LogText and passes every message on to the handler it wraps.
    /// Messages may come from any thread.
    /// </summary>
    public class OnScreenLogger : MonoBehaviour, ILoggerWrapper, ILogHandler
    {
        [Header("Prefab Bindings")]
        public Text LogText;
        public int MaxLines = 20;

        private readonly Queue<string> lines = new Queue<string>();

        /// <summary>
        /// The handler messages are passed on to.
        /// </summary>
        public ILogHandler logHandler { get; set; }

        private void OnEnable()
        {
            logHandler = Debug.unityLogger.logHandler;
            Debug.unityLogger.logHandler = this;
        }

        private void OnDisable()
        {
            if (Debug.unityLogger.logHandler == this)
            {
                Debug.unityLogger.logHandler = logHandler;
            }
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            Add(logType + ": " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
            logHandler?.LogFormat(logType, context, format, args);
        }

        public void LogException(Exception exception, Object context)
        {
            Add(LogType.Exception + ": " + exception.Message);
            logHandler?.LogException(exception, context);
        }

        private void Add(string line)
        {
            lock (lines)
            {
                lines.Enqueue(line);
                while (lines.Count > MaxLines)
                {
                    lines.Dequeue();
                }
                LogText.text = string.Join("\n", lines);
            }
        }
    }
}

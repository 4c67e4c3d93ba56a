using Commons.Logging;

namespace Commons.Unity.Logging
{
    /// <summary>
    /// The logger of the engine's side, beside UnityDebugLogger.
    /// </summary>
    public abstract class UnityLogger : Logger
    {
    }
}

/*
 * Exposes a readable and settable Unity ILogHandler through the logHandler property.
 */
namespace Commons.Unity.UI
{
    public interface ILoggerWrapper
    {
        UnityEngine.ILogHandler logHandler { get; set; }
    }
}

using System;

namespace CI.HttpClient.Core
{
    /// <summary>
    /// Lets code on another thread hand work to Unity's main thread, where Unity APIs may be
    /// called.
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Queue an action to be invoked in the Unity UI thread
        /// </summary>
        void Enqueue(Action action);
    }
}

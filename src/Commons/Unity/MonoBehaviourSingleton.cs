using UnityEngine;

namespace Commons.Unity
{
    /// <summary>
    /// A hidden behaviour that lives across scene loads, so plain classes can run coroutines on
    /// it. It is created on first use, and again if the engine destroyed it.
    /// </summary>
    public sealed class MonoBehaviourSingleton : MonoBehaviour
    {
        private static MonoBehaviourSingleton instance;

        public static MonoBehaviourSingleton Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject(nameof(MonoBehaviourSingleton));
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<MonoBehaviourSingleton>();
                }
                return instance;
            }
        }
    }
}

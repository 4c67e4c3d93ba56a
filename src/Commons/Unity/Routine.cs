using UnityEngine;

namespace Commons.Unity
{
    /// <summary>
    /// Holds the behaviour that runs routines; until one is set, the MonoBehaviourSingleton does.
    /// </summary>
    public static class Routine
    {
        private static MonoBehaviour manager;

        public static MonoBehaviour Manager
        {
            get { return manager != null ? manager : MonoBehaviourSingleton.Instance; }
        }

        public static void SetManager(MonoBehaviour routineManager)
        {
            manager = routineManager;
        }
    }
}

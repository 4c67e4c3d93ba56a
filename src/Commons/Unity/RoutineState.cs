/*
 * Names five routine states: Initialized, Running, Paused, Stopped and Finished.
 */
namespace Commons.Unity
{
    public enum RoutineState
    {
        Initialized,
        Running,
        Paused,
        Stopped,
        Finished
    }
}

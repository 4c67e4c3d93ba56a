/*
 * Creates immutable debug messages whose ids come from one static counter guarded by a lock, so
 * concurrent Create calls never receive the same id.
 */
namespace Scripts.Debugging
{
    /// <summary>
    /// Debug message with a process-wide increasing id, shared across all threads under a lock.
    /// </summary>
    public struct TestMessage
    {
        public readonly int Id;
        public readonly int Type;
        public readonly object Data;

        private static int nextId = 1;
        private static readonly object idLock = new object();

        private TestMessage(int id, int type, object data)
        {
            Id = id;
            Type = type;
            Data = data;
        }

        public static TestMessage Create(int type, object data)
        {
            int id;
            lock (idLock)
            {
                id = nextId++;
                // After id int.MaxValue the increment wraps nextId to a negative value, and this
                // resets it to 1, so issued ids stay positive. A default(TestMessage) still has Id
                // 0.
                if (nextId < 0)
                {
                    nextId = 1;
                }
            }
            return new TestMessage(id, type, data);
        }
    }
}

using System;

namespace Commons
{
    /// <summary>
    /// A value that is valid for a lifetime in minutes after each Renew. Value stays readable after
    /// it expires (it is the last one stored, or default before the first Renew).
    /// </summary>
    public class TimedCache<T>
    {
        private readonly TimeSpan lifetime;
        private DateTime expires = DateTime.MinValue;

        public TimedCache(int lifetimeMinutes)
        {
            lifetime = TimeSpan.FromMinutes(lifetimeMinutes);
        }

        public T Value { get; private set; }

        public bool IsValid => Value != null && DateTime.UtcNow < expires;

        public void Renew(T value)
        {
            Value = value;
            expires = DateTime.UtcNow + lifetime;
        }
    }
}

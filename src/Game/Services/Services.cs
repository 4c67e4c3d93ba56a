namespace Game.Services
{
    /// <summary>
    /// The service locator. The first read of Current creates the app's one AppServices, sets
    /// Current to it and only then initializes it, because the services built there read Current
    /// themselves.
    /// </summary>
    public static class Services
    {
        private static IServices current;

        /// <summary>
        /// Setting null makes the next read build a fresh AppServices.
        /// </summary>
        public static IServices Current
        {
            get
            {
                if (current == null)
                {
                    var services = new AppServices();
                    current = services;
                    services.Initialize();
                }
                return current;
            }
            set
            {
                current = value;
            }
        }
    }
}

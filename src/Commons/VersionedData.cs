namespace Commons
{
    /// <summary>
    /// Data with the version (e.g. an ETag) it was fetched at. Invalidate drops the version, so the
    /// next fetch is unconditional; the data stays until replaced.
    /// </summary>
    public class VersionedData<TVersion, TData>
    {
        public VersionedData(TVersion version, TData data)
        {
            Version = version;
            Data = data;
        }

        public TVersion Version { get; private set; }

        public TData Data { get; private set; }

        public void Invalidate()
        {
            Version = default;
        }
    }
}

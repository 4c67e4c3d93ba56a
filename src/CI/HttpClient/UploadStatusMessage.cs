/*
 * Carries upload progress counters and derives a whole-number percentage from them.
 */
namespace CI.HttpClient
{
    public class UploadStatusMessage
    {
        public long ContentLength { get; set; }
        public long TotalContentUploaded { get; set; }
        public long ContentUploadedThisRound { get; set; }
        public int PercentageComplete
        {
            get
            {
                // Truncates rather than rounds, so 999 of 1000 bytes gives 99. A ContentLength of
                // zero gives NaN or infinity before the int cast.
                return (int) (((double) TotalContentUploaded/(double) ContentLength)*100);
            }
        }
    }
}

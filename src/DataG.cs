/*
 * Holds one row of URLFetcher's grid as five string fields behind plain get/set properties. The
 * setters raise no change notification, so PreFunctions.SrNoAdjust refreshes the grid itself.
 */
namespace TorpedoUltimate
{
    /// <summary>
    /// Each property reads and writes its backing field directly, with no checks, so any string,
    /// null included, is kept as given. The constructor sets nothing, so all five values stay null
    /// until assigned. SrNo is the only one that PreFunctions.SrNoAdjust rewrites: it sets each
    /// row's SrNo to its 1-based position as text, so the third row of a grid gets "3" whatever it
    /// held before.
    /// </summary>
    public class DataG
    {
        private string srNo;
        private string url;
        private string baseURL;
        private string time;
        private string source;

        public DataG()
        {
        }
        public string SrNo
        {
            get
            {
                return this.srNo;
            }
            set
            {
                this.srNo = value;
            }
        }
        public string URL
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }
        public string BaseURL
        {
            get
            {
                return this.baseURL;
            }
            set
            {
                this.baseURL = value;
            }
        }
        public string Time
        {
            get
            {
                return this.time;
            }
            set
            {
                this.time = value;
            }
        }
        public string Source
        {
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }
    }
}

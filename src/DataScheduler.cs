/*
 * Holds one scheduler entry (serial number, name, occurrence and start time) as plain strings
 * behind get/set properties with no checks. Occurrence and StartTime stay text, and nothing here
 * parses them or validates a schedule.
 */
using Newtonsoft.Json;
namespace TorpedoUltimate
{
    public class DataScheduler
    {
        private string slNo;
        private string name;
        private string occurrence;
        private string startTime;

        public DataScheduler()
        {
        }
        public string SlNo
        {
            get
            {
                return this.slNo;
            }
            set
            {
                this.slNo = value;
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Occurrence
        {
            get
            {
                return this.occurrence;
            }
            set
            {
                this.occurrence = value;
            }
        }
        /// <summary>
        /// StartTime is returned exactly as stored, so whoever reads it must parse it and handle
        /// null or bad text.
        /// </summary>
        public string StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }
    }
}

/*
 * Holds one campaign record as eight string fields, each behind a get/set property that stores and
 * returns the value unchanged. Nothing checks or converts the values, and every field is null
 * until it is assigned.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
namespace TorpedoUltimate
{
    /// <summary>
    /// A mutable record. A read returns exactly what was last stored, null or empty included, so
    /// callers that need a value must check it themselves.
    /// </summary>
    public class DataCamp
    {
        private string slNo;
        private string url;
        private string baseURL;
        private string campName;
        private string campMedium;
        private string campSource;
        private string campContent;
        private string campTerm;

        /// <summary>
        /// Leaves every field null. The setters raise no change notification, so WPF bindings won't
        /// refresh when a value changes later.
        /// </summary>
        public DataCamp()
        {
        }

        /// <summary>
        /// SlNo is text, so any ordering on it compares strings: "10" sorts before "9".
        /// </summary>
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
        /// <summary>
        /// URL and BaseURL are stored independently. Nothing here checks that either one is well
        /// formed or that they relate to each other.
        /// </summary>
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
        public string CampName
        {
            get
            {
                return this.campName;
            }
            set
            {
                this.campName = value;
            }
        }
        public string CampMedium
        {
            get
            {
                return this.campMedium;
            }
            set
            {
                this.campMedium = value;
            }
        }
        public string CampSource
        {
            get
            {
                return this.campSource;
            }
            set
            {
                this.campSource = value;
            }
        }
        public string CampContent
        {
            get
            {
                return this.campContent;
            }
            set
            {
                this.campContent = value;
            }
        }
        public string CampTerm
        {
            get
            {
                return this.campTerm;
            }
            set
            {
                this.campTerm = value;
            }
        }
    }
}

/*
 * Shared helpers of the windows: the machine id, the site queries (update check, connectivity and
 * activation request), the stored licence check and the renumbering of URLFetcher's grid. The site
 * address is the TORPEDO_SITE environment variable when it is set, else the product's site.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace TorpedoUltimate
{
    public class PreFunctions
    {
        private string SiteAddress = Environment.GetEnvironmentVariable("TORPEDO_SITE") ?? "https://torpedo-docs.example/";

        public string GetMyId()
        {
            return new ClassHash().Hash(Environment.MachineName + Environment.UserName);
        }

        public string GetHashSalt()
        {
            return "TorpedoUltimate-Salt";
        }

        public bool CheckOnline(string KeyInput)
        {
            try
            {
                using (WebClient Client = new WebClient())
                {
                    Client.DownloadString(SiteAddress);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string SendActivationRequest(dynamic JsonBody)
        {
            try
            {
                using (WebClient Client = new WebClient())
                {
                    Client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
                    return Client.UploadString(SiteAddress + "activate", "POST", JsonConvert.SerializeObject((object)JsonBody));
                }
            }
            catch
            {
                return "";
            }
        }

        public double GetSiteVersion()
        {
            try
            {
                using (WebClient Client = new WebClient())
                {
                    return double.Parse(Client.DownloadString(SiteAddress + "version"), CultureInfo.InvariantCulture);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// True only when Activation.MakeActivated has stored a key for the current user.
        /// </summary>
        public bool LicVerify()
        {
            RegistryKey RK = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\TorpedoSyralioKEY\TorpedoSyralioRKEY2");
            return RK != null && RK.GetValue("PrKey") != null;
        }

        public void SrNoAdjust(DataGrid Grid)
        {
            for (int j = 0; j < Grid.Items.Count; j++)
            {
                ((DataG)Grid.Items[j]).SrNo = "" + (j + 1);
            }
            Grid.Items.Refresh();
        }
    }
}

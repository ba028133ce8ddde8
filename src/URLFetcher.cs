/*
 * Collects links from a web page into DataGridSite. The Add button copies the URL, the ignore list
 * and the same-host option into a UrlFetchRequest and starts a worker thread. That thread
 * downloads the page, extracts href matches, filters and de-duplicates them, then adds them one at
 * a time. The worker never touches controls directly: each UI change goes through
 * Dispatcher.Invoke with a small context object, and StatusUpdateContext.NextIndex is the state
 * the two threads share. FlagStop and FetchThread are the signals from the UI to the worker, and
 * StoppedImport is the one path that returns the window to idle.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace TorpedoUltimate
{
    public partial class URLFetcher : Window
    {
        /// <summary>
        /// Set true by a Stop press and cleared on each new start. The worker reads it before
        /// adding each row.
        /// </summary>
        private bool FlagStop;
        /// <summary>
        /// The worker of the latest run. A worker left over from a Stopped run sees that it is no
        /// longer this one, and adds and reports nothing more.
        /// </summary>
        private Thread FetchThread;
        private PreFunctions PFob = new PreFunctions();

        public URLFetcher()
        {
            this.InitializeComponent();
            this.GifProcessing.Visibility = Visibility.Hidden;
            this.LBURLAddingStatus.Visibility = Visibility.Hidden;
        }

        private void MenuItemCopyURL_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first because each pass appends one URL and a newline to the clipboard's
            // current text. Three selected rows give three lines, in selection order.
            Clipboard.Clear();
            System.Collections.IList items = this.DataGridSite.SelectedItems;
            for (int j = 0; j < items.Count; j += 1)
            {
                Clipboard.SetText(Clipboard.GetText() + ((DataG)items[j]).URL.ToString() + Environment.NewLine);
            }
        }

        private void MenuItemDeleteURL_Click(object sender, RoutedEventArgs e)
        {
            // Removes the row at SelectedIndex until nothing is selected. Each removal also drops
            // that row from the selection, so the loop ends.
            while (this.DataGridSite.SelectedItems.Count > 0)
            {
                this.DataGridSite.Items.RemoveAt(this.DataGridSite.SelectedIndex);
            }
            this.PFob.SrNoAdjust(this.DataGridSite);
        }

        private void MenuClearURL_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(this, "Delete a data?", this.Title + " - Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.DataGridSite.Items.Clear();
            }
        }

        private void BTURLAdd_Click(object sender, RoutedEventArgs e)
        {
            UrlFetchRequest Request = new UrlFetchRequest();

            Request.Owner = this;
            // The same button starts and stops a run, chosen by its caption: "Stop" means a run is
            // active.
            if (string.Compare(this.TBBTURLAdd.Text, "Stop") == 0)
            {
                // Only raises the flag and resets the UI. The worker finishes the row it is
                // adding, then reports its own total.
                this.FlagStop = true;
                this.StoppedImport("Select All URL", Brushes.Red);
                return;
            }
            else
            {
                // Cleared before the thread starts, so a flag left over from an earlier Stop
                // doesn't end the new run at once.
                this.FlagStop = false;
                this.CBoxMtchURL.IsEnabled = false;
                this.ImgBTURLAdd.Source = new BitmapImage(new Uri("/Images/Button77.png", UriKind.Relative));
                this.TBBTURLAdd.Text = "Stop";
                this.LBURLAddingStatus.Visibility = Visibility.Visible;
                Request.InputURL = this.TBUrl.Text;
                Request.InputExtensions = this.TBExtension_ignore.Text;
                // The prompt appears only when the text contains neither "http" nor "www". The
                // window then returns to idle and no thread starts.
                if (!Request.InputURL.Contains("http"))
                {
                    if (!Request.InputURL.Contains("www"))
                    {
                        MessageBox.Show("URL didn't contains \"www\" or \"http\". Any way program will add \"www\" and \"http. Please double check all URL and parameter to avoid any error.", this.Title, MessageBoxButton.OK, MessageBoxImage.Question);
                        this.StoppedImport("URL didn't contain \"www\" or \"http\".", Brushes.Red);
                        return;
                    }
                }
                // IsChecked is a nullable bool, so an indeterminate check box counts as unchecked.
                if (this.CBoxMtchURL.IsChecked == true)
                {
                    Request.MatchURL = true;
                }
                else
                {
                    Request.MatchURL = false;
                }
                this.GifProcessing.Visibility = Visibility.Visible;
                this.LBURLAddingStatus.Text = "Please wait, Adding url...";
                // When PFob.LicVerify returns false, the method returns after the message, before
                // the group box is disabled or the worker starts.
                if (!this.PFob.LicVerify())
                {
                    MessageBoxResult val3 = MessageBox.Show(this, "Can't add URL limit over for free version. Please upgrade to Version 8", this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                this.GroupBoxMain.IsEnabled = false;
                Thread thread = new Thread(Request.RunFetch);
                // A background thread doesn't keep the process alive, so closing the app during a
                // run ends the fetch.
                thread.IsBackground = true;
                this.FetchThread = thread;
                thread.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. Filters apply in order: ignore list, optional host match,
        /// de-duplication, then paced adding.
        /// </summary>
        private void FetchAndAddUrls(string InputURL, string InputExtensions, bool MatchURL)
        {
            StatusUpdateContext StatusContext = new StatusUpdateContext();
            StatusContext.Owner = this;
            // NextIndex counts the rows added so far and is also the index of the next link to
            // add.
            StatusContext.NextIndex = 0;
            WebClient webClient = new WebClient();
            try
            {
                LinkCountStatusContext LinkContext = new LinkCountStatusContext();
                LinkContext.Context = StatusContext;
                webClient.Headers.Add(HttpRequestHeader.UserAgent, "OLA");
                webClient.Headers.Add(HttpRequestHeader.Cookie, "Test");
                webClient.Proxy = App.Runtime.ProxyHolder.Proxy;
                string Page;
                try
                {
                    // Any download exception, a malformed address included, becomes a red status
                    // message. The finally block still disposes the client.
                    Page = webClient.DownloadString(InputURL);
                }
                catch (Exception)
                {
                    this.StoppedImport("This URL is not valid, please correct it.  ", Brushes.Red);
                    return;
                }
                this.Dispatcher.Invoke(new Action(LinkContext.Context.ShowAddingStatus));
                // Splits the ignore list on '|': "pdf|jpg" gives ["pdf", "jpg"], and an empty box
                // gives one empty entry.
                string[] IgnoredExtensions = Regex.Split(InputExtensions, "\\|", RegexOptions.IgnoreCase);
                // Each entry is the captured address, without href= and its quotes. The
                // non-greedy pattern ends each match at the first closing quote.
                LinkContext.Links = Regex.Matches(Page, "href=\\\"(.*?)\\\"", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                // j advances only when nothing was removed, because a removal shifts the next link
                // into slot j. With [a, b, c] and b ignored, j stays 1 and c is tested next.
                for (int j = 0; j < LinkContext.Links.Count; )
                {
                    if (IgnoredExtensions.Contains(LinkContext.Links[j].Split('.').Last()))
                    {
                        // Remove deletes the first equal entry, which is the one at j: any equal
                        // entry earlier in the list would already have been removed by the same
                        // test.
                        LinkContext.Links.Remove(LinkContext.Links[j]);
                    }
                    else
                    {
                        j++;
                    }
                }

                if (MatchURL)
                {
                    // A link is kept only if it parses as an absolute URI whose Host equals the
                    // input's Host exactly, so a subdomain counts as a different site.
                    string InputHost = new Uri(InputURL).Host;
                    for (int k = 0; k < LinkContext.Links.Count; )
                    {
                        Uri linkUri;
                        if (!Uri.TryCreate(LinkContext.Links[k], UriKind.Absolute, out linkUri) || linkUri.Host != InputHost)
                        {
                            LinkContext.Links.Remove(LinkContext.Links[k]);
                        }
                        else
                        {
                            k++;
                        }
                    }
                }
                // Keeps the first occurrence of each link, so the grid follows the order of first
                // appearance in the page.
                LinkContext.Links = LinkContext.Links.Distinct().ToList();
                while (StatusContext.NextIndex < LinkContext.Links.Count && !this.FlagStop && this.FetchThread == Thread.CurrentThread)
                {
                    this.Dispatcher.Invoke(new Action(LinkContext.AddNextLink));
                    // Paces additions at about 200 ms each, so 50 links take roughly 10 seconds.
                    Thread.Sleep(200);
                    StatusContext.NextIndex++;
                }
                // NextIndex now equals the number of rows added: with 8 links and a Stop after 3,
                // the message reports 3. A worker that a newer run replaced leaves the status to it.
                if (this.FetchThread == Thread.CurrentThread)
                {
                    this.StoppedImport("Total " + StatusContext.NextIndex + " URL(s) has been added successffully.", Brushes.Green);
                }
                return;
            }
            finally
            {
                if (webClient != null)
                {
                    webClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Can be called from either thread, because Dispatcher.Invoke runs the reset on the UI
        /// thread.
        /// </summary>
        private void StoppedImport(string message, Brush StatusColour)
        {
            ImportStatusContext ImportStatus = new ImportStatusContext();
            ImportStatus.Owner = this;
            ImportStatus.StatusColour = StatusColour;
            ImportStatus.message = message;
            this.Dispatcher.Invoke(new Action(ImportStatus.ApplyImportStatus));
        }

        private void MenuExportURL_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataGridSite.Items.Count == 0)
            {
                MessageBox.Show("Nothing has been added. \nPlease add URL before you export.", this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            SaveFileDialog SaveDialog = new SaveFileDialog();
            SaveDialog.Filter = "Text File(*.txt)|*.txt|Excel File(*.csv)|*.csv";
            SaveDialog.Title = "Export URL";
            SaveDialog.FileName = "URL_List";
            if (SaveDialog.ShowDialog() == true)
            {
                // Overwrites the chosen file. It writes one line per row, with fields joined by "
                // , " in the order URL, BaseURL, Time, Source, SrNo, whichever filter was picked.
                StreamWriter streamWriter = new StreamWriter(SaveDialog.FileName);
                for (int j = 0; j < this.DataGridSite.Items.Count; j++)
                {
                    streamWriter.WriteLine(string.Concat(new string[]
                    {
                        ((DataG)this.DataGridSite.Items[j]).URL,
                        " , ",
                        ((DataG)this.DataGridSite.Items[j]).BaseURL,
                        " , ",
                        ((DataG)this.DataGridSite.Items[j]).Time,
                        " , ",
                        ((DataG)this.DataGridSite.Items[j]).Source,
                        " , ",
                        ((DataG)this.DataGridSite.Items[j]).SrNo
                    }));
                }
                streamWriter.Close();
            }
        }

        private void BTClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataGridSite.Items.Count > 0)
            {
                if (MessageBox.Show(this, "You have added URL(s).\nDo you want to close?", this.Title + " - Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.Close();
                    return;
                }
            }
            else
            {
                this.Close();
            }
        }

        private void DataGridSite_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // Sorting fires before the grid reorders its rows, so BeginInvoke queues SrNoAdjust to
            // run after the sort is applied.
            SortingContext Sorting = new SortingContext();
            Sorting.Owner = this;
            Sorting.sender = sender;
            this.Dispatcher.BeginInvoke(new Action(Sorting.ApplySort));
        }

        private void ImageInfo_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((Image)sender).Source = new BitmapImage(new Uri("/Images/icons8-question-mark-64.png", UriKind.Relative));
        }

        private void ImageInfo_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((Image)sender).Source = new BitmapImage(new Uri("/Images/icons8-question-mark-64.png", UriKind.Relative));
        }

        internal sealed class UrlFetchRequest
        {
            public URLFetcher Owner;
            public string InputURL;
            public string InputExtensions;
            public bool MatchURL;
            internal void RunFetch()
            {
                Owner.FetchAndAddUrls(InputURL, InputExtensions, MatchURL);
            }
        }
        internal sealed class StatusUpdateContext
        {
            public URLFetcher Owner;
            public int NextIndex;
            internal void ShowAddingStatus()
            {
                Owner.LBURLAddingStatus.Foreground = Brushes.Green;
                Owner.LBURLAddingStatus.Text = "Done";
            }
        }
        internal sealed class LinkCountStatusContext
        {
            public System.Collections.Generic.List<string> Links;
            public StatusUpdateContext Context;
            internal void AddNextLink()
            {
                System.Collections.IList items = this.Context.Owner.DataGridSite.Items;
                DataG dataG = new DataG();
                // Serial numbers start at one: NextIndex 2 of 7 links gives SrNo "3" and the
                // status "URL Added: 3/7".
                dataG.SrNo = "" + (this.Context.NextIndex + 1);
                dataG.URL = Links[this.Context.NextIndex];
                items.Add(dataG);
                this.Context.Owner.LBURLAddingStatus.Foreground = Brushes.Green;
                this.Context.Owner.LBURLAddingStatus.Text = "URL Added: " + (this.Context.NextIndex + 1) + "/" + this.Links.Count;
            }
        }

        /// <summary>
        /// Restores the idle state: Add caption and image, group box and check box enabled again,
        /// spinner hidden. The reason is shown in the given colour.
        /// </summary>
        internal sealed class ImportStatusContext
        {
            public URLFetcher Owner;
            public Brush StatusColour;
            public string message;
            internal void ApplyImportStatus()
            {
                Owner.ImgBTURLAdd.Source = new BitmapImage(new Uri("/Images/Button66.png", UriKind.Relative));
                Owner.TBBTURLAdd.Text = "Add URL(s)";
                Owner.LBURLAddingStatus.Foreground = StatusColour;
                Owner.LBURLAddingStatus.Text = "Adding Stopped. Reason: " + message;
                Owner.GroupBoxMain.IsEnabled = true;
                Owner.CBoxMtchURL.IsEnabled = true;
                Owner.GifProcessing.Visibility = Visibility.Hidden;
            }
        }
        internal sealed class SortingContext
        {
            public URLFetcher Owner;
            public object sender;
            internal void ApplySort()
            {
                this.Owner.PFob.SrNoAdjust((DataGrid)this.sender);
            }
        }
    }
}

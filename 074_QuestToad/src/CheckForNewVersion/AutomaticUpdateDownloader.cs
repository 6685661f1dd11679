/*
 * Downloads an update file on its own thread and checks its SHA-1 against an expected hex string.
 * The data goes to a temporary file beside the destination and is moved into place only if the
 * download was not canceled. Start creates the thread, and StartDownload wraps the work in a
 * BackgroundProcess, records a 404 separately from other failures, and raises Done through
 * Util.Global.BeginInvoke with the hash result. While copying, each chunk updates the byte
 * counters and raises ProgressChanged through Util.Global.Invoke. Cancel only sets a flag that the
 * copy loop polls, and the IBackgroundTask members report the byte counters as steps.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

using Quest.Toad.Processing;

namespace Quest.Toad.CheckForNewVersion
{
    public class AutomaticUpdateDownloader : IBackgroundTask, IDisposable
    {
        /// <summary>
        /// Assigned by Start; while it is still null, IsAlive reports false.
        /// </summary>
        private Thread downloadThread;

        public delegate void AutomaticUpdateDownloadEventHandler(object sender, AutomaticUpdateDownloadCompleteEventArgs e);

        public event AutomaticUpdateDownloadEventHandler Done;
        public event ProgressChangedEventHandler ProgressChanged;

        private Uri sourceAddress;
        private string destinationFile;
        private long totalBytesToReceive;
        private long totalBytesReceived;
        private int downloadPercentage;
        /// <summary>
        /// Expected digest, compared case-insensitively with the lowercase hex SHA-1 of the
        /// downloaded file.
        /// </summary>
        private string remoteHash;
        /// <summary>
        /// Set by Cancel on the caller's thread and read by the copy loop; DoStartDownload resets
        /// it to false at the start of each download.
        /// </summary>
        private bool isCanceled;
        private WebClient webClient;
        private UpdateAvailableOptions updateOptions;

        public AutomaticUpdateDownloader(Uri address, string destination, string hash, UpdateAvailableOptions updateOptions)
        {
            this.sourceAddress = address;
            this.destinationFile = destination;
            this.remoteHash = hash;
            this.updateOptions = updateOptions;
        }

        public void Dispose()
        {
            // Clearing both events drops every subscriber, so a download still running afterwards
            // skips Done and raises no progress.
            this.Done = null;
            this.ProgressChanged = null;
        }

        public bool IsAlive => this.downloadThread == null ? false : this.downloadThread.IsAlive;

        public void Start()
        {
            this.downloadThread = new Thread(new ThreadStart(this.StartDownload));
            this.downloadThread.Start();
        }

        private void StartDownload()
        {
            bool pageExists = true;
            BackgroundProcess background = new BackgroundProcess(this);
            try
            {
                try
                {
                    this.DoStartDownload();
                }
                catch (Exception ex)
                {
                    // A 404 is recognised by its message text and only clears pageExists; any
                    // other exception goes to the notification manager.
                    if (ex.Message.Contains("(404) Not Found")) // it is expected exception thrown by WebClient.DownloadFile
                    {
                        pageExists = false;
                    }
                    else
                    {
                        Notification.NotificationManager.Exception(this, ex);
                    }
                }
            }
            finally
            {
                background.Dispose();
                // Done is raised even after a failure; hashValid stays false unless the download
                // wasn't canceled, the destination exists and its hash matches.
                if (this.Done != null)
                {
                    bool hashValid = false;
                    if (!this.isCanceled && File.Exists(this.destinationFile) && this.remoteHash.Equals(this.GetSHA1HashFromFile(this.destinationFile), StringComparison.InvariantCultureIgnoreCase))
                    {
                        hashValid = true;
                    }
                    Util.Global.BeginInvoke(this.Done, new object[] { this, new AutomaticUpdateDownloadCompleteEventArgs(this.destinationFile, hashValid, this.updateOptions, pageExists) });
                }
            }
        }

        private void DoStartDownload()
        {
            // For example, "update.msi" becomes "update.tmp" in the same folder.
            string tempFileName = Path.ChangeExtension(this.destinationFile, ".tmp");
            this.webClient = new WebClient();
            this.isCanceled = false;

            // Retrieve the length of the file
            HttpWebRequest webRequest;
            HttpWebResponse webResponse;
            webRequest = (HttpWebRequest)WebRequest.Create(this.sourceAddress);
            // A separate request reads Content-Length before the streamed copy, so the percentage
            // and TotalSteps have a total to work against.
            webResponse = (HttpWebResponse)webRequest.GetResponse();
            this.totalBytesToReceive = webResponse.ContentLength;
            webResponse.Close();

            // Make a WebClient and download the file
            using (Stream input = this.webClient.OpenRead(this.sourceAddress))
            {
                using (var output = new FileStream(tempFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    int current = 0;
                    byte[] buffer = new byte[1024];
                    System.Windows.Forms.MethodInvoker action = null;
                    // Cancellation is checked only after a read returns, so the loop stops at the
                    // next chunk boundary, and the partial temp file is deleted below.
                    while ((current = input.Read(buffer, 0, buffer.Length)) > 0 && !this.isCanceled)
                    {
                        output.Write(buffer, 0, current);
                        this.totalBytesReceived += current;

                        double received = this.totalBytesReceived; //So as not to lose double precision
                        double toReceive = this.totalBytesToReceive;
                        // Worked example: 51,200 of 204,800 bytes gives 0.25 * 100 = 25 percent.
                        this.downloadPercentage = (int)((received / toReceive) * 100);

                        if (action == null)
                        {
                            // The delegate is built once and reused; it reads downloadPercentage
                            // when it runs, not when it is created.
                            action = new System.Windows.Forms.MethodInvoker(() =>
                            {
                                if (this.ProgressChanged != null)
                                {
                                    this.ProgressChanged(this, new ProgressChangedEventArgs(this.downloadPercentage, null));
                                }
                            });
                        }
                        Util.Global.Invoke(action);
                    }
                }
            }

            // File.Move throws if the destination already exists, and that exception is handled in
            // StartDownload like any other failure.
            if (!this.isCanceled)
            {
                // Download complete so rename the temp file
                File.Move(tempFileName, this.destinationFile);
            }
            else
            {
                File.Delete(tempFileName);
            }
        }

        private string GetSHA1HashFromFile(string fileName)
        {
            FileStream file = new FileStream(fileName, FileMode.Open);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] retVal = sha.ComputeHash(file);
            file.Close();

            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so a 20-byte SHA-1 gives a
                // 40-character string.
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString();
        }

        #region IBackgroundTask Members

        public string Description => Util.Global.GetString(typeof(AutomaticUpdateDownloader), "Downloading {0}", Path.GetFileName(this.sourceAddress.LocalPath));

        public bool CanCancel => true;

        /// <summary>
        /// The long byte counts are cast to int to serve as step counts.
        /// </summary>
        public int TotalSteps => (int)this.totalBytesToReceive;

        public bool Processing => true;

        public int FinishedSteps => (int)this.totalBytesReceived;


        public void Cancel()
        {
            // Before DoStartDownload has created its WebClient, the call does nothing and the
            // cancel is not remembered.
            if (this.webClient != null)
            {
                this.isCanceled = true;
            }
        }
        #endregion
    }
}

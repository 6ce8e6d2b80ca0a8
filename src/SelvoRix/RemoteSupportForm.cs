/*
 * Downloads a remote-support executable into the first writable folder and runs it once the
 * download finishes. Clicking the button starts a download, or cancels it while the caption reads
 * "Cancel Download", so the caption doubles as the in-progress flag. A single WebClient field
 * holds the active download. CancelDownload tears that client down and resets the button and
 * progress bar; it runs before each new download and after each completion. The progress and
 * completion events update the bar, report errors, or start the saved file, whose path travels as
 * the download's user state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Shared;
using System.Net;
using System.Diagnostics;
using ComponentFactory.Krypton.Toolkit;

namespace SelvoRix
{
    public partial class RemoteSupportForm : Form
    {
        /// <summary>
        /// Candidate folders, tried in list order by GetWritableDownloadDirectory.
        /// </summary>
        List<string> downloadLocations;
        /// <summary>
        /// The live download client, or null when idle; it is replaced on each BeginDownload.
        /// </summary>
        WebClient webClient;

        public RemoteSupportForm()
        {
            downloadLocations = new List<string>();
            InitializeComponent();
            downloadLocations.Add(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            downloadLocations.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            downloadLocations.Add(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            downloadLocations.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            downloadLocations.Add("");

            this.launchButton.Text = "Launch Remote Support";
        }

        private void launchButton_Click(object sender, EventArgs e)
        {
            // The button caption is the only record of whether a download is running.
            if (this.launchButton.Text == "Cancel Download")
            {
                CancelDownload();
                return;
            }

            BeginDownload();
        }

        private void CancelDownload()
        {
            var client = webClient;
            if (client != null)
            {
                client.CancelAsync();
                // Handlers are detached before disposal, so a completion raised by this cancelled
                // client is not handled and cannot re-enter CancelDownload.
                client.DownloadFileCompleted -= webClient_DownloadFileCompleted;
                client.DownloadProgressChanged -= webClient_DownloadProgressChanged;
                client.Dispose();
            }
            webClient = null;

            UIHandler.Instance.Invoke(new MethodInvoker(
                delegate
                {
                    launchButton.Text = "Launch Remote Support";
                    progressBar.Value = 0;
                }));

        }

        private void BeginDownload()
        {
            // Tears down any earlier client so that at most one download is active.
            this.CancelDownload();

            webClient = new WebClient();

            webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
            webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;

            string downloadDirectory = GetWritableDownloadDirectory();

            if (downloadDirectory != null)
            {
                UIHandler.Instance.Invoke(new MethodInvoker(
                    delegate
                    {
                        launchButton.Text = "Cancel Download";
                        progressBar.Value = 0;
                    }));

                string fullPath = Path.Combine(downloadDirectory, "TeamViewerQS.exe");

                // The third argument comes back as e.UserState in the completed handler, which
                // starts the file from that path.
                webClient.DownloadFileAsync(new Uri("https://downloads.example/SoftwareDownloads/TurboVUi/TeamViewerQS_en.exe"), fullPath, fullPath);
            }
            else
            {
                KryptonMessageBox.Show("Did not have sufficient permissions to download file.");
            }
        }

        private string GetWritableDownloadDirectory()
        {
            foreach (var path in this.downloadLocations)
            {
                try
                {
                    // A folder counts as writable if a probe file can be created and deleted
                    // there; any exception from either step moves on to the next folder, and null
                    // results when every folder fails.
                    string testFilePath = Path.Combine(path, "Test.tst");
                    var fileStream = File.Create(testFilePath);
                    fileStream.Close();
                    File.Delete(testFilePath);
                    return path;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            UIHandler.Instance.Invoke(new MethodInvoker(
                delegate
                {
                    // ProgressPercentage runs from 0 to 100, which matches the bar's default
                    // range, since the designer sets no Maximum.
                    this.progressBar.Value = e.ProgressPercentage;
                }));
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    UIHandler.Instance.Invoke(new MethodInvoker(
                        delegate
                        {
                            ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("There was an error while downloading the Remote Support application");
                        }));
                }
                else
                {
                    Process.Start(e.UserState as string);
                }
            }
            // Runs on every outcome, resetting the button to its launch caption and releasing the
            // client.
            CancelDownload();

        }
    }
}

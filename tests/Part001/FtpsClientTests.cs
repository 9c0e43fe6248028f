/*
 * Exercises the FTP client against a local FtpServer that each test creates in a using block,
 * writing its fixtures into server.Root. VOClientFTPConnector.Connect returns a downloader that
 * uploads, downloads, reads remote modification times and compares them with local files.
 * FTPSClient is used directly where a test needs its asynchronous download or its validation state
 * after a TLS failure. The failure tests read the connector's validation state and last error. The
 * TLS test also feeds the caught exception to ProgressViewModel, checking that the error dialog
 * shows the message of each exception in the chain and closes on its first command.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using LicenseManager.Client.Commons.Localization;
using LicenseManager.FTPSClient;
using LicenseManager.FTPSClient.ProgressDialog;
using Priredor.NortaRex.Client.Common.MVVM;
using Xunit;

namespace Suite.Tests.Part001
{
    /// <summary>
    /// One class, so the client's shared static state is never changed by two tests at once.
    /// </summary>
    public class FtpsClientTests
    {
        /// <summary>
        /// Value the connector reports through its validation-state out parameter when the server
        /// refuses the login, as the wrong-password test asserts.
        /// </summary>
        private const int Denied = 2;
        /// <summary>
        /// Value GetValidateConnectionState returns after a TLS handshake with a certificate the
        /// machine does not trust; GetLastError then returns the matching name.
        /// </summary>
        private const int UnsecureChainError = 0x20;

        /// <summary>
        /// Used by the tests that only need a working login. The password defaults to the server's,
        /// and both out values are discarded, so callers see failures only as exceptions.
        /// </summary>
        private static VOClientFTPDownloader Connect(FtpServer server, string password = FtpServer.Password, bool useSSL = false)
        {
            return VOClientFTPConnector.Connect(server.Host, FtpServer.User, password, true, useSSL, out _, out _);
        }

        private static string TempFile()
        {
            // A fresh GUID in N format (32 hex digits, no dashes) makes each temporary name unique
            // per call, so no test shares or inherits a local file.
            return Path.Combine(Path.GetTempPath(), "ftp001_" + Guid.NewGuid().ToString("N") + ".zip");
        }

        [Fact]
        public void UploadFile_StoresTheFileOnTheServer()
        {
            using (var server = new FtpServer())
            {
                var local = TempFile();
                // Patterned bytes make any lost, shifted or truncated chunk fail the comparison.
                // The cast keeps the low eight bits, so i = 37 gives 259, stored as 3.
                var data = Enumerable.Range(0, 50000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(local, data);
                try
                {
                    // The remote path is rooted at the server's Root folder, which is where the
                    // assertion reads the uploaded copy.
                    Connect(server).UploadFile(local, "/package.zip", out _, out _);

                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(server.Root, "package.zip")));
                }
                finally
                {
                    File.Delete(local);
                }
            }
        }

        [Fact]
        public void DownloadFile_ReturnsWithTheWholeFile_AndFailsForAMissingOne()
        {
            using (var server = new FtpServer())
            {
                // Two million bytes from a fixed seed give the same content each run, so a partial
                // download shows up as a mismatch.
                var data = new byte[2000000];
                new Random(1).NextBytes(data);
                File.WriteAllBytes(Path.Combine(server.Root, "package.zip"), data);
                var local = TempFile();
                try
                {
                    var client = Connect(server);
                    client.DownloadFile(local, "/package.zip", out _, out _);

                    Assert.Equal(data, File.ReadAllBytes(local));
                    // The same client stays usable after a download; a missing remote file must
                    // surface as a WebException or a subclass of it.
                    Assert.ThrowsAny<WebException>(() => client.DownloadFile(local, "/missing.zip", out _, out _));
                }
                finally
                {
                    File.Delete(local);
                }
            }
        }

        [Fact]
        public void DownloadFileAsync_IntoAMissingFolder_FailsAfterItsAttempts()
        {
            using (var server = new FtpServer())
            {
                File.WriteAllText(Path.Combine(server.Root, "package.zip"), "zip");
                // Built directly with the flags Connect passes when useSSL is false, because
                // DownloadFileAsync is called on FTPSClient itself.
                var ftps = new FTPSClient(server.Host, FtpServer.User, FtpServer.Password, true, false);
                // The GUID folder is never created, so writing the local file fails with an
                // IOException.
                var local = Path.Combine(Path.GetTempPath(), "ftp001_" + Guid.NewGuid().ToString("N"), "package.zip");

                // Run on the thread pool so the wait can be bounded. If the task faults, Wait
                // rethrows its exception wrapped in an AggregateException; a timeout instead
                // returns false and fails Assert.Throws.
                var download = Task.Run(() => ftps.DownloadFileAsync(local, "/package.zip"));

                var error = Assert.Throws<AggregateException>(() => download.Wait(30000));
                Assert.IsAssignableFrom<IOException>(error.InnerException);
            }
        }

        [Fact]
        public void HasFileChanged_OnlyWhenTheRemoteFileIsNewer()
        {
            using (var server = new FtpServer())
            {
                var remoteTime = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
                var remote = Path.Combine(server.Root, "background.jpg");
                File.WriteAllText(remote, "image");
                File.SetLastWriteTimeUtc(remote, remoteTime);
                var local = TempFile();
                File.WriteAllText(local, "image");
                try
                {
                    var client = Connect(server);

                    // DateTime equality ignores Kind, so this checks that the returned value is
                    // the server's UTC clock time, not a time converted to local.
                    Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0), client.GetLastModifiedDate("/background.jpg", out _, out _));

                    File.SetLastWriteTimeUtc(local, remoteTime.AddDays(-1));
                    // A local copy one day older than the remote file counts as changed; one day
                    // newer, below, does not.
                    Assert.True(client.HasFileChanged("/background.jpg", local, out _, out _));

                    File.SetLastWriteTimeUtc(local, remoteTime.AddDays(1));
                    Assert.False(client.HasFileChanged("/background.jpg", local, out _, out _));
                }
                finally
                {
                    File.Delete(local);
                }
            }
        }

        [Fact]
        public void WrongPassword_IsRefusedAndLeavesTheStateDenied()
        {
            using (var server = new FtpServer())
            {
                File.WriteAllText(Path.Combine(server.Root, "package.zip"), "zip");

                // Connect does not throw on a wrong password. Out values are fixed when it
                // returns, so the Denied state and the empty error asserted below were set during
                // Connect, before the later request fails.
                var client = VOClientFTPConnector.Connect(server.Host, FtpServer.User, "wrong", true, false, out var validationState, out var lastError);
                var error = Assert.Throws<WebException>(() => client.GetLastModifiedDate("/package.zip", out _, out _));

                // The refusal arrives as an FtpWebResponse with status 530, NotLoggedIn.
                Assert.Equal(FtpStatusCode.NotLoggedIn, ((FtpWebResponse)error.Response).StatusCode);
                Assert.Equal(Denied, validationState);
                Assert.Equal("", lastError);
            }
        }

        [Fact]
        public void UntrustedCertificate_IsRefusedAsChainError_AndTheErrorDialogShowsEveryMessage()
        {
            using (var server = new FtpServer(tls: true))
            {
                File.WriteAllText(Path.Combine(server.Root, "package.zip"), "zip");
                // The last flag turns TLS on, and the server's certificate is not trusted here.
                // The downloader wraps this instance so its state can still be read after the
                // failure.
                var ftps = new FTPSClient(server.Host, FtpServer.User, FtpServer.Password, true, true);
                var client = new VOClientFTPDownloader(ftps);

                // The exception type is left open; the caught object is kept to feed the error
                // dialog.
                var error = Assert.ThrowsAny<Exception>(() => client.GetLastModifiedDate("/package.zip", out _, out _));

                Assert.Equal(UnsecureChainError, ftps.GetValidateConnectionState());
                Assert.Equal("UnsecureChainError", ftps.GetLastError());

                var progressViewModel = new ProgressViewModel(new Localizations());
                var closed = false;
                progressViewModel.RequestClose += (s, e) => closed = true;
                progressViewModel.ShowErrorMessage(error);
                // The message is shown asynchronously, so the test polls IsMessageVisible for up
                // to five seconds.
                Assert.True(SpinWait.SpinUntil(() => progressViewModel.IsMessageVisible, 5000));

                Assert.True(progressViewModel.IsBusy);
                Assert.Equal("Download failed", progressViewModel.MessageCaption);
                // Walks the InnerException chain: each level's message must appear in the dialog
                // text, and the assert after the loop makes sure there are at least two levels.
                for (var e = error; e != null; e = e.InnerException)
                {
                    Assert.Contains(e.Message, progressViewModel.MessageText);
                }
                Assert.NotNull(error.InnerException);

                // The first message command dismisses the error, clearing IsBusy and raising
                // RequestClose.
                progressViewModel.MessageCommand1.Execute(null);
                Assert.False(progressViewModel.IsBusy);
                Assert.True(closed);
            }
        }

        [Fact]
        public void ErrorDialog_ShowsAMessageWithBraces()
        {
            var progressViewModel = new ProgressViewModel(new Localizations());

            // The braces must reach MessageText unchanged, so the text cannot be used as a format
            // string; string.Format with a placeholder and no argument throws FormatException.
            progressViewModel.ShowErrorMessage(new IOException("Could not find a part of the path {0}"));

            Assert.True(SpinWait.SpinUntil(() => progressViewModel.IsMessageVisible, 5000));
            Assert.Contains("Could not find a part of the path {0}", progressViewModel.MessageText);
        }
    }
}

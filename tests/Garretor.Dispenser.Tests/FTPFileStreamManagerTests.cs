/*
 * Runs the FTP manager against a local pyftpdlib server from FtpServerFixture, which every test in
 * the class shares. Each test's constructor feeds SettingManager a DispConfig with FTP turned on
 * and pointed at that server. The tests then reach the uploader only through
 * GlobalManager.Instance, so the class runs in the serial GlobalManager collection. Results are
 * checked in the server's folder on disk, and failures are expected as false rather than as
 * exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Garretor.Dispenser.Managers.FTPManager;
using Garretor.Dispenser.Managers.FTPManagers;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    /// <summary>
    /// FTP transfer as a program reaches it: SettingManager with FTPEnable, then
    /// GlobalManager.Instance.FTPFileStreamManager, against a real FTP server.
    /// </summary>
    [Collection(GlobalManagerCollection.Name)]
    public class FTPFileStreamManagerTests : IClassFixture<FtpServerFixture>, IDisposable
    {
        private readonly FtpServerFixture _server;
        private readonly string _local = Path.Combine(Path.GetTempPath(), "ftp-local-" + Guid.NewGuid());
        private readonly byte[] _bytes = { 0x44, 0x49, 0x53, 0x50, 0x00, 0xFF, 0x0A };

        public FTPFileStreamManagerTests(FtpServerFixture server)
        {
            _server = server;
            var dispConfig = new DispConfig
            {
                FTPEnable = true,
                FTPLinkConfig = new FTPLinkConfig
                {
                    LinkHost = "127.0.0.1",
                    LinkPort = server.Port,
                    LinkUser = FtpServerFixture.User,
                    LinkPass = FtpServerFixture.Pass,
                },
            };
            // A constructor cannot await, so Wait blocks until SettingManager finishes; only the
            // DispConfig argument is given here.
            GlobalManager.Instance.SettingManager(null, dispConfig, null, null, null).Wait();

            Directory.CreateDirectory(_local);
            File.WriteAllBytes(Path.Combine(_local, "report.bin"), _bytes);
        }

        private static IFTPFileStreamManager Ftp => GlobalManager.Instance.FTPFileStreamManager;

        public void Dispose()
        {
            Directory.Delete(_local, true);
        }

        [Fact]
        public void UploadCreatesTheRemoteFolder()
        {
            // The path form takes a local file and a full remote file path; the missing folders
            // upload and new are created on the server.
            Assert.True(Ftp.FileUpload(Path.Combine(_local, "report.bin"), "/upload/new/report.bin"));

            Assert.Equal(_bytes, File.ReadAllBytes(Path.Combine(_server.Root, "upload", "new", "report.bin")));
            Assert.Equal(IPAddress.Loopback, Ftp.LocalEndpoint.Address);
        }

        [Fact]
        public void DownloadBothFormsBringTheBytesBack()
        {
            Assert.True(Ftp.FileUpload(_local, "/download", "report.bin"));

            var byPath = Path.Combine(_local, "by-path", "copy.bin");
            // The by-path folder does not exist beforehand, so the download has to create it for
            // the file to be read back.
            Assert.True(Ftp.FileDownload(byPath, "/download/report.bin"));
            Assert.True(Ftp.FileDownload(Path.Combine(_local, "by-name"), "/download", "report.bin"));

            Assert.Equal(_bytes, File.ReadAllBytes(byPath));
            Assert.Equal(_bytes, File.ReadAllBytes(Path.Combine(_local, "by-name", "report.bin")));
        }

        [Fact]
        public void MissingFilesReturnFalse()
        {
            Assert.False(Ftp.FileDownload(Path.Combine(_local, "missing.bin"), "/nowhere/missing.bin"));
            Assert.False(Ftp.FileDownload(_local, "/nowhere", "missing.bin"));
            Assert.False(Ftp.FileUpload(Path.Combine(_local, "missing.bin"), "/upload/missing.bin"));
            Assert.False(Ftp.FileUpload(_local, "/upload", "missing.bin"));
        }

        [Fact]
        public void RemoteFoldersListExistAndRefresh()
        {
            Assert.True(Ftp.FileUpload(_local, "/refresh", "report.bin"));
            var client = FluentFTPHelper.ftpClient;

            Assert.Contains(FluentFTPHelper.GetRemoteDirectoryAllFiles(client, "/refresh"), name => name.EndsWith("report.bin"));
            Assert.True(FluentFTPHelper.ExistsRemoteFile(client, "/refresh/report.bin"));

            // Refreshing deletes the folder's files but keeps the folder itself, as the server's
            // disk shows.
            FluentFTPHelper.RefreshRemoteDirectoryAllFiles(client, "/refresh");
            Assert.Empty(FluentFTPHelper.GetRemoteDirectoryAllFiles(client, "/refresh"));
            Assert.True(Directory.Exists(Path.Combine(_server.Root, "refresh")));
        }
    }
}

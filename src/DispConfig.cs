/*
 * Holds the dispenser's settings object, which GlobalManager keeps and saves under the DispConfig
 * key. FTPLinkConfig carries the connection values FluentFTPHelper uses to build its client.
 */
using Garretor.Dispenser.Entities.Pages;
using Garretor.Dispenser.Entities.Settings;

namespace Garretor.Dispenser
{
    public class DispConfig
    {
        /// <summary>
        /// Checked by the FTPFileStreamManager constructor; when false, no FTP client is built
        /// there.
        /// </summary>
        public bool FTPEnable { get; set; } = false;

        public FTPLinkConfig FTPLinkConfig { get; set; } = new FTPLinkConfig();

        public PageConfig Page { get; set; }

        public WorkModel Work { get; set; }

        public string EquipID { get; set; }
    }

    public class FTPLinkConfig
    {
        public string LinkHost { get; set; } = "127.0.0.1";
        public string LinkUser { get; set; } = "cifs";
        public string LinkPass { get; set; } = "test";
        public int LinkPort { get; set; } = 21;
        public int RetryAttempts { get; set; } = 3;
        public string Encoding { get; set; } = "UTF-8";
    }
}

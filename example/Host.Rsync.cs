namespace Quabetix.Dex.Example
{
    using System;
    using System.IO;
    using Quabetix.Dex.Ag5ProtocolUsb;
    using Quabetix.Dex.Driver.UsbDriver;
    using Quabetix.Dex.Hudson;
    using Quabetix.Dex.Rsync;
    using Quabetix.Dex.Utilities;

    /// <summary>
    /// The rsync delta upload (RsyncUpgrade over the AG5 protocol). The plug-in keeps its protocol
    /// to itself and does not offer the upload, so this opens its own session on the AG5 the way
    /// DeviceAg5.Connect does; the plug-in must not be connected meanwhile.
    /// </summary>
    internal static partial class Host
    {
        /// <summary>
        /// The most bytes one rsync request carries: the 512 of a firmware page.
        /// </summary>
        private const ushort RsyncMaxSendSize = 512;

        /// <summary>
        /// Prints the upload's progress at each whole percent.
        /// </summary>
        private class RsyncProgress : ProgressMonitorDelegate
        {
            private int m_printed = -1;

            public ProgressMonitor Monitor { get; set; }

            public void Changed(int id, ProgressMonitor.EChanged changed)
            {
                if (changed == ProgressMonitor.EChanged.PERCENT && (int)Monitor.m_percent != m_printed)
                {
                    m_printed = (int)Monitor.m_percent;
                    Console.WriteLine("progress: {0}% {1}", m_printed, Monitor.m_repr);
                }
            }
        }

        [Command("rsync", "<file> [blockSize] [offset]")]
        private static void Rsync(string[] args)
        {
            if (m_device.IsConnected())
            {
                Console.WriteLine("rsync opens its own session: disconnect first");
                return;
            }
            byte[] file = File.ReadAllBytes(args[0]);
            ushort blockSize = args.Length > 1 ? ushort.Parse(args[1]) : (ushort)512;
            int offset = args.Length > 2 ? int.Parse(args[2]) : 0;
            var driver = new UsbDriver(Constants.QuabetixPid.QuabetixAg5Usb, Constants.DeviceString.Na, true, Constants.EDeviceMode.APPLICATION, new[]
            {
                new HudsonChannelConfiguration { hudsonEndpoint = 0, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 },
            });
            driver.Open();
            var protocol = new ProtocolSys();
            protocol.Open(driver, 0);
            try
            {
                var progress = new RsyncProgress();
                progress.Monitor = new ProgressMonitor(0, 0, "rsync", progress);
                bool uploaded = new RsyncUpgrade(protocol, RsyncMaxSendSize).Upload(file, blockSize, offset, progress.Monitor);
                progress.Monitor.Stop();
                Console.WriteLine("uploaded: " + uploaded);
            }
            finally
            {
                protocol.Close();
                driver.Close();
            }
        }
    }
}

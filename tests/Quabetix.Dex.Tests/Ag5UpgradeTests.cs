/*
 * Exercises the Ag5 firmware upgrade end to end against an Ag5Model. Images are built with Helpers
 * and the device is connected through the model. The checks read back the model's flash, its
 * recorded request frames and its FWU state. Requests are told apart by the 16-bit id that Id
 * takes from each frame, compared with the constants below. The rsync test opens the USB driver
 * and ProtocolSys directly instead of a device, and then drives RsyncSource on its own.
 */
namespace Quabetix.Dex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.Ag5ProtocolUsb;
    using Quabetix.Dex.Driver.UsbDriver;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.Rsync;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.UsbGenericHid;
    using Quabetix.Dex.Utilities;
    using Xunit;

    /// <summary>
    /// Tests in one xUnit collection run one after another. That matters because Helpers.Connect
    /// swaps the static Discovery.DeviceList.
    /// </summary>
    [Collection("stand-in devices")]
    public class Ag5UpgradeTests
    {
        /// <summary>
        /// Progress sink that ignores every change, for the ProgressMonitor that
        /// RsyncUpgrade.Upload takes.
        /// </summary>
        private class NoProgress : ProgressMonitorDelegate
        {
            public void Changed(int id, ProgressMonitor.EChanged changed)
            {
            }
        }

        /// <summary>
        /// Request ids as Id reads them from a frame. For example, a frame with bytes 0x14 and 0x12
        /// at positions 2 and 3 gives 0x1214 = 4628, which is WritePage.
        /// </summary>
        private const ushort WritePage = 4628, EraseSector = 4624, Upgrade = 4632, RecipeData = 5912;

        /// <summary>
        /// An image of five sectors' worth of firmware (version 1.2.3) for the board given.
        /// </summary>
        private static byte[] AppImage(string board)
        {
            // The i / 251 term shifts the pattern by one every 251 bytes, so the 18000 bytes do
            // not repeat with the 256-byte period that i * 7 alone would have. Example: i = 251
            // gives 1757 + 1 = 1758, stored as 222.
            byte[] data = Enumerable.Range(0, 18000).Select(i => (byte)(i * 7 + i / 251)).ToArray();
            // The board name goes in the board block, which the upgrade compares with the attached
            // board, as the refusal test shows.
            return Helpers.BoardImage(board, Helpers.Firmware("app", 0x8000, data));
        }

        private static ushort Id(byte[] frame)
        {
            return (ushort)(frame[2] | (frame[3] << 8));
        }

        [Fact]
        public void UpgradeWritesTheImageAndRebootsIntoItAndASecondPassWritesNoPage()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IUpgrade upgrade = device.GetUpgradeInterface();
            double progress = 0;
            // The handler keeps only the latest percentage, so the check after the upgrade sees
            // the last value reported.
            upgrade.UpgradeProgress += (sender, percent) => progress = percent;
            byte[] image = AppImage("ag5-hw7");

            Assert.Equal(EUpgradeStatus.SUCCESS, Helpers.Upgrade(upgrade, image).Status);

            Assert.Equal(100, progress);
            // The whole image, headers included, must be found from the start of the model's
            // flash.
            Assert.Equal(image, model.Flash.Take(image.Length));
            Assert.Equal("1.2.3", device.GetFirmwareVersion().ToString());
            // The upgrade leaves exactly one entry in log 0, and its text starts with the FWU
            // prefix.
            Assert.StartsWith("FWU: ", Encoding.UTF8.GetString(Assert.Single(model.Logs[0].Entries).Value.Text));

            // The write phase again: every sector's hashes match, so nothing is erased or written
            int before = model.Requests.Count;
            // The cast reaches the write phase alone. Counting requests first limits the check to
            // the frames this pass sends.
            Assert.True(((UpgradeAg5)upgrade).DownloadProcess(image));
            Assert.DoesNotContain(model.Requests.Skip(before).Select(Id), id => id == WritePage || id == EraseSector);
            device.Disconnect();
        }

        [Fact]
        public void AnImageForAnotherBoardOrABrokenOneIsRefused()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            IUpgrade upgrade = device.GetUpgradeInterface();
            var statuses = new List<DeviceInterfaceUpgradeStatusArgs>();
            upgrade.UpgradeStatus += (sender, e) => statuses.Add(e);
            byte[] broken = AppImage("ag5-hw7");
            // Byte 100 lies inside the firmware block, not the board name. The image therefore
            // passes the board check and is refused only by the device's verification, the second
            // message below.
            broken[100] ^= 1;

            // Upgrade returns false for both. Statuses are therefore gathered directly rather than
            // through Helpers.Upgrade, which asserts true.
            Assert.False(upgrade.Upgrade(AppImage("ag5-hw3")));
            Assert.False(upgrade.Upgrade(broken));

            Assert.Equal(new[] { "Firmware image for 'ag5-hw3' is not compatible with attached board 'ag5-hw7'", "Firmware image not verified successfully by device" },
                         statuses.Select(s => s.Message));
            // Only these two statuses are raised, and each is a failure.
            Assert.All(statuses, s => Assert.Equal(EUpgradeStatus.FAILED, s.Status));
            device.Disconnect();
        }

        [Fact]
        public void CancelStopsTheWritingAndTheDevicesDownload()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IUpgrade upgrade = device.GetUpgradeInterface();
            bool cancelled = false;
            // Cancelled once the first sector is written
            upgrade.UpgradeProgress += (sender, percent) =>
            {
                // percent > 0 waits for the first report past zero, and the flag stops further
                // calls once Cancel has returned true.
                if (percent > 0 && !cancelled)
                {
                    cancelled = upgrade.Cancel();
                }
            };

            DeviceInterfaceUpgradeStatusArgs final = Helpers.Upgrade(upgrade, AppImage("ag5-hw7"));

            Assert.Equal("Upgrade was cancelled", final.Message);
            Assert.Equal(EUpgradeStatus.FAILED, final.Status);
            // FWU CANCEL puts the device's state from TRANSFER back to NA
            Assert.True(SpinWait.SpinUntil(() => model.FwuState == 0, 5000));
            // From SectorSize on, the flash stays erased, so no sector after the first was
            // written.
            Assert.True(model.Flash.Skip((int)Ag5Model.SectorSize).All(b => b == 0xFF));
            // No Upgrade request went out, so the flow stopped before that step.
            Assert.DoesNotContain(Upgrade, model.Requests.Select(Id));
            device.Disconnect();
        }

        [Fact]
        public void CancelWhileTheDeviceRebootsLeavesItConnected()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IUpgrade upgrade = device.GetUpgradeInterface();
            // Cancelled a second into the reboot wait, when the device has left the bus
            int rebootProgress = -1;
            // The "Rebooting" status starts the count at 0, and any other status keeps it. The
            // count stays at -1 until then, so earlier progress reports are ignored.
            upgrade.UpgradeStatus += (sender, e) => rebootProgress = e.Message == "Rebooting" ? 0 : rebootProgress;
            upgrade.UpgradeProgress += (sender, percent) =>
            {
                // The second progress report after "Rebooting" triggers one cancel; after that, ++
                // takes the count past 2, so it never fires again.
                if (rebootProgress >= 0 && ++rebootProgress == 2)
                {
                    upgrade.Cancel();
                }
            };

            Assert.Equal("Upgrade was cancelled", Helpers.Upgrade(upgrade, AppImage("ag5-hw7")).Message);

            // The driver is open again: FWU CANCEL reaches the rebooted device
            Assert.True(SpinWait.SpinUntil(() => model.FwuState == 0, 25000));
            // The worker may still be reading its last answer: a reply it takes meanwhile is
            // parked, and the next ask finds it
            Assert.True(SpinWait.SpinUntil(() => device.GetFirmwareVersion().ToString() == "1.2.3", 15000));
            device.Disconnect();
        }

        [Fact]
        public void UpgradeInfoComesFromTheDevice()
        {
            // These model fields feed the upgrade queries below: bootloader 3.1.7, signing type 2,
            // FWU state 3.
            var model = new Ag5Model { BootloaderVersion = new ushort[] { 3, 1, 7 }, SigningType = 2, FwuState = 3 };
            DeviceAg5 device = Helpers.Connect(model);
            IUpgrade upgrade = device.GetUpgradeInterface();

            // FWU state 3 reports no upgrade available, while state 4 does.
            Assert.False(upgrade.UpgradeAvailable());
            model.FwuState = 4;
            Assert.True(upgrade.UpgradeAvailable());
            // The minimal version keeps the bootloader's first two parts and sets the third to 0:
            // 3.1.7 gives 3.1.0.
            Assert.Equal("3.1.0", upgrade.GetMinimalFirmwareVersion().ToString());
            // Signing type 2 reads as "developer".
            Assert.Equal("developer", upgrade.GetSigningType());
            // Protocol revisions before 5 tell no signing type
            model.ProtocolRevision = 4;
            Assert.Equal("", upgrade.GetSigningType());
            device.Disconnect();
        }

        [Fact]
        public void RsyncSendsRawDataOnlyForTheChangedBlock()
        {
            var model = new Ag5Model();
            // A seeded Random makes the flash content the same on every run.
            new Random(8).NextBytes(model.Flash.AsSpan(0, 16384));
            byte[] file = model.Flash.Take(16384).ToArray();
            // Byte 2567 lies in block 5 of the 512-byte blocks, so exactly one block differs from
            // the flash.
            file[5 * 512 + 7] ^= 0x55;
            Discovery.DeviceList = new StandInDeviceList(model);
            UsbDriver driver = Ag5Tests.Driver();
            driver.Open();
            var protocol = new ProtocolSys();
            // ProtocolSys is opened on the driver without a device, so only the rsync requests
            // reach the model.
            protocol.Open(driver, 0);

            Assert.True(new RsyncUpgrade(protocol, 512).Upload(file, 512, 0, new ProgressMonitor(0, 0, "rsync", new NoProgress())));

            // Each RecipeData frame carries its length less 10 bytes. Their sum of 512 is one
            // block, the changed one.
            Assert.Equal(512, model.Requests.Where(frame => Id(frame) == RecipeData).Sum(frame => frame.Length - 10));
            // After the upload the flash equals the file, including the blocks that were never
            // sent.
            Assert.Equal(file, model.Flash.Take(file.Length));
            protocol.Close();
            driver.Close();

            // More than 65535 matched positions: the ids are all handed out and the scan ends
            var rollSum = new RollSum();
            // The digest of a single zero byte matches every 1-byte window of the all-zero
            // 70000-byte source.
            rollSum.Init();
            rollSum.Rollin(0);
            var source = new RsyncSource(new byte[70000], 1);
            source.SetSums(0, new[] { rollSum.Digest() });
            source.ScanImage(0);
            // The call runs on a task with a 10-second wait, so a scan that never ends fails the
            // test instead of hanging it.
            var ids = System.Threading.Tasks.Task.Run(() => source.IdsNext(100));
            Assert.True(ids.Wait(10000));
            // Only id 0 comes back.
            Assert.Equal(new ushort[] { 0 }, ids.Result);
        }
    }
}

/*
 * Gives the tests connected devices, the final status of asynchronous upgrades and language
 * writes, and byte images in the block layout DexImage reads. Connect points the static
 * Discovery.DeviceList at a model before the device is created. Upgrade and Write subscribe to the
 * status event before starting and block until it fires. Images are built bottom up: firmware and
 * board names become blocks through Block, and Image wraps the blocks in a magic header with a
 * trailing CRC.
 */
namespace Quabetix.Dex.Tests
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.Audiodongle.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Ts3.Plugin;
    using Quabetix.Dex.Tvlea.Plugin;
    using Quabetix.Dex.UsbGenericHid;
    using Quabetix.Dex.Utilities;
    using Xunit;

    /// <summary>
    /// The tests' shared helpers: a device connected to a stand-in model, the final status of an
    /// upgrade or a language write, and firmware images.
    /// </summary>
    internal static class Helpers
    {
        internal static DeviceAg5 Connect(Ag5Model model)
        {
            return Connect(model, () => new DeviceAg5());
        }

        internal static DeviceAudiodongle Connect(AudiodongleModel model)
        {
            return Connect(model, () => new DeviceAudiodongle());
        }

        internal static DeviceTs3 Connect(Ts3Model model)
        {
            return Connect(model, () => new DeviceTs3());
        }

        internal static DeviceTvlea Connect(TvleaModel model)
        {
            return Connect(model, () => new DeviceTvlea());
        }

        private static TDevice Connect<TDevice>(DeviceModel model, Func<TDevice> create) where TDevice : IDevice
        {
            // The device finds its hardware through this static list, so it must be set before
            // create runs. Because the list is shared, the test classes run in one collection.
            Discovery.DeviceList = new StandInDeviceList(model);
            TDevice device = create();
            Assert.True(device.Connect());
            return device;
        }

        /// <summary>
        /// Runs one upgrade and gives its final status.
        /// </summary>
        internal static DeviceInterfaceUpgradeStatusArgs Upgrade(IUpgrade upgrade, byte[] image)
        {
            // The handler is subscribed before the upgrade starts, so a quick finish is not
            // missed. Only the event with Finished set is kept, and earlier statuses are skipped.
            DeviceInterfaceUpgradeStatusArgs final = null;
            var done = new ManualResetEventSlim();
            upgrade.UpgradeStatus += (sender, e) =>
            {
                if (e.Finished)
                {
                    final = e;
                    done.Set();
                }
            };
            Assert.True(upgrade.Upgrade(image));
            // The wait gives up after 90 seconds, so the test fails rather than blocks.
            Assert.True(done.Wait(90000));
            return final;
        }

        internal static DeviceInterfaceLocalizationStatusArgs Write(ILocalization localization, byte[] pack)
        {
            DeviceInterfaceLocalizationStatusArgs status = null;
            var done = new ManualResetEventSlim();
            localization.WriteStatus += (sender, e) =>
            {
                // Unlike Upgrade, this takes the first status raised.
                status = e;
                done.Set();
            };
            Assert.True(localization.WriteLanguageFile(pack));
            Assert.True(done.Wait(20000));
            return status;
        }

        internal static byte[] Block(DexImage.EBlockId eBlockId, Typestream body)
        {
            byte[] bytes = body.ToBytes();
            var block = new Typestream();
            block.Add((ushort)eBlockId);
            // The size counts the 6-byte header as well: a 32-byte board name gives 38.
            block.Add((uint)(6 + bytes.Length));
            block.Add(bytes);
            return block.ToBytes();
        }

        internal static byte[] Firmware(string name, uint address, byte[] data)
        {
            var body = new Typestream();
            // Target and name are zero-padded to 32 bytes, so the fixed header before the data is
            // 6 + 32 + 32 + 4 + 4 + 6 = 84 bytes.
            body.Add(Encoding.UTF8.GetBytes("main"), 32);
            body.Add(Encoding.UTF8.GetBytes(name), 32);
            body.Add(address);
            body.Add((uint)data.Length);
            // Every test firmware reports this as version 1.2.3.
            body.Add(new ushort[] { 1, 2, 3 });
            body.Add(data);
            return Block(DexImage.EBlockId.HeaderTypeFirmware, body);
        }

        internal static byte[] Image(params byte[][] blocks)
        {
            var image = new Typestream();
            image.Add((ushort)DexImage.EBlockId.HeaderTypeMagic);
            // The total length includes the 6-byte header and the 4-byte CRC appended below.
            image.Add((uint)(6 + blocks.Sum(b => b.Length) + 4));
            foreach (byte[] block in blocks)
            {
                image.Add(block);
            }
            byte[] bytes = image.ToBytes();
            // CRC-32 over everything before it, with seed 0xFFFFFFFF and no final inversion, since
            // CrcTests shows Compute leaves that step to the caller.
            image.Add(Crc32.Compute(bytes, 0, bytes.Length, 0xFFFFFFFF));
            return image.ToBytes();
        }

        /// <summary>
        /// An image of the board's name followed by the blocks given.
        /// </summary>
        internal static byte[] BoardImage(string board, params byte[][] blocks)
        {
            var name = new Typestream();
            name.Add(Encoding.UTF8.GetBytes(board), 32);
            // The board block goes first, ahead of the blocks given.
            return Image(blocks.Prepend(Block(DexImage.EBlockId.HeaderTypeBoard, name)).ToArray());
        }
    }
}

/*
 * Console commands for firmware images through IUpgrade, which the Upgrade property fetches from
 * m_device on every read and throws for when there is none. upgrade attaches status, progress and
 * time handlers, starts the upgrade, and blocks until a status marks itself finished. verify and
 * upgrade-info are plain calls whose results are printed.
 */
namespace Quabetix.Dex.Example
{
    using System;
    using System.IO;
    using System.Threading;
    using Quabetix.Dex.DeviceInterface;

    /// <summary>
    /// Commands of IUpgrade.
    /// </summary>
    internal static partial class Host
    {
        private static IUpgrade Upgrade
        {
            get { return m_device.GetUpgradeInterface() ?? throw new InvalidOperationException("no upgrade interface"); }
        }

        [Command("verify", "<file>")]
        private static void Verify(string[] args)
        {
            Console.WriteLine("verified: " + Upgrade.VerifyImage(File.ReadAllBytes(args[0])));
        }

        /// <summary>
        /// Prints each event until the final status.
        /// </summary>
        [Command("upgrade", "<file>")]
        private static void UpgradeImage(string[] args)
        {
            // Read once into a local, so the handlers are attached to and detached from the same
            // object the upgrade runs on. Each read of Upgrade calls GetUpgradeInterface again.
            IUpgrade upgrade = Upgrade;
            var done = new ManualResetEventSlim();
            UpgradeStatusHandler status = (sender, e) =>
            {
                Console.WriteLine("status: {0} {1}", e.Status, e.Message);
                // Only a status with Finished set releases the wait; earlier statuses are just
                // printed.
                if (e.Finished)
                {
                    done.Set();
                }
            };
            UpgradeProgressHandler progress = (sender, percent) => Console.WriteLine("progress: {0:0.0}%", percent);
            // The colons are escaped because TimeSpan custom formats accept them only as literals;
            // 1 h 2 min 5 s prints as 01:02:05.
            UpgradeTimeEstimationHandler time = (sender, passed, remaining) => Console.WriteLine("time: {0:hh\\:mm\\:ss} passed, {1:hh\\:mm\\:ss} remaining", passed, remaining);
            upgrade.UpgradeStatus += status;
            upgrade.UpgradeProgress += progress;
            upgrade.UpgradeTimeEstimation += time;
            try
            {
                if (upgrade.Upgrade(File.ReadAllBytes(args[0])))
                {
                    done.Wait();
                }
                else
                {
                    Console.WriteLine("upgrade refused");
                }
            }
            finally
            {
                upgrade.UpgradeStatus -= status;
                upgrade.UpgradeProgress -= progress;
                upgrade.UpgradeTimeEstimation -= time;
            }
        }

        [Command("upgrade-info", "")]
        private static void UpgradeInfo(string[] args)
        {
            IUpgrade upgrade = Upgrade;
            Console.WriteLine("available: " + upgrade.UpgradeAvailable());
            Console.WriteLine("power sufficient: " + upgrade.PowerSufficient());
            Console.WriteLine("minimal firmware: " + upgrade.GetMinimalFirmwareVersion());
            Console.WriteLine("signing: " + upgrade.GetSigningType());
            Console.WriteLine("cancel available: " + upgrade.CancelAvailable());
        }
    }
}

/*
 * Checks that DexLoggerFactory filters messages by CurrentLevel, and that it builds a data dump
 * only when the level lets the dump through.
 */
namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using Quabetix.Dex.Logger;
    using Xunit;

    public class LoggerTests
    {
        [Fact]
        public void FactoryPassesOnlyMessagesAtOrAboveTheLevelAndBuildsDumpsOnlyThen()
        {
            var seen = new List<string>();
            // LogEvent is static and shared by every logger, so only events with this test's
            // identifier are kept.
            DexLoggerFactory.LogEvent += (sender, e) =>
            {
                if (e.Identifier == "logger-test")
                {
                    seen.Add(e.Level + " " + e.Message);
                }
            };
            DexLogger logger = DexLoggerFactory.GetLogger("logger-test");

            DexLoggerFactory.CurrentLevel = LogLevel.Warning;
            logger.Error("e");
            logger.Warning("w");
            logger.Info("i");
            // At Warning the dump is never built, so the null array raises no event at all.
            logger.LogRxData(null);
            Assert.Equal(new[] { "Error e", "Warning w" }, seen);

            seen.Clear();
            DexLoggerFactory.CurrentLevel = LogLevel.Trace;
            logger.LogTxData(new byte[] { 0x01, 0xAB });
            logger.LogRxData(null);
            Assert.Equal("Trace TX: 01-AB", seen[0]);
            // At Trace the null array makes the builder throw, and the factory logs that failure
            // instead of passing the exception on.
            Assert.StartsWith("Trace Deferred message creator threw", seen[1]);
            // CurrentLevel is static, so it is set to Error before the test ends.
            DexLoggerFactory.CurrentLevel = LogLevel.Error;
        }
    }
}

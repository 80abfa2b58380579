/*
 * Per-identifier logger that tags each entry with its identifier and severity and hands it to the
 * static DexLoggerFactory, which filters by level and raises its event. Raw RX/TX byte buffers are
 * logged at Trace through a deferred formatter, so the hex text is built only when Trace passes
 * the filter.
 */
namespace Quabetix.Dex.Logger
{
    using System;

    public class DexLogger
    {
        private readonly string m_logIdentifier;

        /// <summary>
        /// Instances come only from the factory; a null identifier throws ArgumentNullException.
        /// </summary>
        internal DexLogger(string logIdentifier)
        {
            this.m_logIdentifier = logIdentifier ?? throw new ArgumentNullException(nameof(logIdentifier));
        }

        public void LogRxData(byte[] rxData)
        {
            // Example: bytes {0x01, 0xAB} become "RX: 01-AB". The closure reads the array only if
            // the factory invokes it.
            Func<string> messageFunc = () => "RX: " + BitConverter.ToString(rxData);
            this.ForwardToFactory(LogLevel.Trace, messageFunc);
        }

        public void LogTxData(byte[] txData)
        {
            Func<string> messageFunc = () => "TX: " + BitConverter.ToString(txData);
            this.ForwardToFactory(LogLevel.Trace, messageFunc);
        }

        public void Trace(string message)
        {
            this.ForwardToFactory(LogLevel.Trace, message);
        }

        public void Debug(string message)
        {
            this.ForwardToFactory(LogLevel.Debug, message);
        }

        public void Info(string message)
        {
            this.ForwardToFactory(LogLevel.Info, message);
        }

        public void Warning(string message)
        {
            this.ForwardToFactory(LogLevel.Warning, message);
        }

        public void Error(string message)
        {
            this.ForwardToFactory(LogLevel.Error, message);
        }

        private void ForwardToFactory(LogLevel level, string message)
        {
            DexLoggerFactory.Log(this.m_logIdentifier, level, message);
        }

        private void ForwardToFactory(LogLevel level, Func<string> messageFunc)
        {
            DexLoggerFactory.Log(this.m_logIdentifier, level, messageFunc);
        }
    }
}

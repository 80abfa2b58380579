using System;

namespace Quabetix.Dex.Tvlea.Plugin {

	/// <summary>
	/// Adds no members beyond the two base exception constructors.
	/// </summary>
	public class FirmwareUpgradeException : Exception {

		/** Constructor with message */
		public FirmwareUpgradeException(string message) : base(message) { }

		/** Constructor with message and inner exception */
		public FirmwareUpgradeException(string message, Exception inner) : base(message, inner) { }

	}
}

using System;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// Raised when settings cannot be read or converted.
	/// </summary>
	public class DexUtilitiesException : Exception
	{
		public DexUtilitiesException(string message) : base(message)
		{
		}
	}
}

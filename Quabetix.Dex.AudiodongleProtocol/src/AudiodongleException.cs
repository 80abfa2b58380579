/*
 * Exception subclass that adds no members of its own; each constructor only forwards to the
 * matching base constructor.
 */
namespace Quabetix.Dex.AudiodongleProtocol
{
	using System;

	public class AudiodongleException : Exception
	{
		public AudiodongleException() { }

		public AudiodongleException(string message) : base(message) { }

		/// <summary>
		/// Keeps the wrapped exception as InnerException.
		/// </summary>
		public AudiodongleException(string message, Exception innerException) : base(message, innerException) { }
	}
}

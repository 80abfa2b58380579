/*
 * Defines an exception type whose three constructors pass an optional message and inner exception
 * straight to Exception.
 */
using System;

namespace Quabetix.Dex.Utilities
{
	public class TypestreamException : Exception
	{
		public TypestreamException()
		{
		}

		public TypestreamException(string message) : base(message)
		{
		}

		public TypestreamException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}

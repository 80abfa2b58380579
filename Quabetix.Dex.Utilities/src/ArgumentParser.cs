using System;
using System.Collections.Generic;
using System.Globalization;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// Parses a setting value typed as a list of numbers separated by commas and/or white space,
	/// e.g. "3,4", "1000, 2" or "-1 200". Numbers use the invariant culture, so the decimal mark
	/// is a dot.
	/// </summary>
	public class ArgumentParser
	{
		private static readonly char[] SEPARATORS = { ',', ' ', '\t', '\r', '\n' };

		private delegate bool TryParseFunction<T>(string item, out T value);

		/// <summary>
		/// False when any element is not a number.
		/// </summary>
		public bool TryParseArgument(string argument, out List<double> values)
		{
			return TryParseList(argument, (string item, out double value) =>
				double.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value), out values);
		}

		/// <summary>
		/// False when any element is not a whole number, so "3.5" fails here and parses as double.
		/// </summary>
		public bool TryParseArgument(string argument, out List<long> values)
		{
			return TryParseList(argument, (string item, out long value) =>
				long.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out value), out values);
		}

		/// <summary>
		/// Empty elements are skipped, so a text of separators only gives an empty list.
		/// </summary>
		private static bool TryParseList<T>(string argument, TryParseFunction<T> tryParse, out List<T> values)
		{
			values = new List<T>();
			foreach (string item in argument.Split(SEPARATORS, StringSplitOptions.RemoveEmptyEntries))
			{
				T value;
				if (!tryParse(item, out value))
				{
					return false;
				}
				values.Add(value);
			}
			return true;
		}
	}
}

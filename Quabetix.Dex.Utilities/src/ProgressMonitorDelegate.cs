using System;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// Progress monitor delegate.
	/// </summary>
	public interface ProgressMonitorDelegate
	{
		/// <summary>
		/// Delegate for progress changed
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="changed">Kind of change.</param>
		void Changed (int id, ProgressMonitor.EChanged changed);
	}
}

using System;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// IDs of image types in the ImageHeader.
	/// </summary>
	public enum EImageHeaderImageTypeId : int
	{
		/// <summary>
		/// The Main Firmware Image
		/// </summary>
		MAIN = 0,
		/// <summary>
		/// The Matrix Index Image. Sometimes refered to as BASE or APP
		/// </summary>
		MAPX,
		/// <summary>
		/// NXP Firmware Image
		/// </summary>
		NXP,
		/// <summary>
		/// CSR Firmware Image
		/// </summary>
		CSR
	};
}

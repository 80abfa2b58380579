namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// IDs of different blocks in ImageHeader.
	/// </summary>
	public enum EImageHeaderBlockId : int
	{
		/// <summary>
		///  Block with ECDSA signature.
		/// </summary>
		ECDSA = 1,

		/// <summary>
		/// Block with product identification.
		/// </summary>
		PRODUCT,

		/// <summary>
		/// Block with file length and CRC.
		/// </summary>
		BINARY,

		/// <summary>
		///  Block with managed execution committed to Flash.
		/// </summary>
		ZIP,

		/// <summary>
		/// Block with base committed to Flash.
		/// </summary>
		BASE,

		/// <summary>
		/// Block with an RSA1024 signature.
		/// </summary>
		RSA1024,

		/// <summary>
		/// Block with an RSA2048 signature.
		/// </summary>
		RSA2048,

		/// <summary>
		/// Board name
		/// </summary>
		BOARD,

		/// <summary>
		/// Firmware version
		/// </summary>
		FIRMWARE
	};
}

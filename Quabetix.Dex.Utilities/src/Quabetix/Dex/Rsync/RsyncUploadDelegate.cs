using System;
using System.Collections.Generic;
namespace Quabetix.Dex.Rsync
{
	/// <summary>
	/// Rsync execution delegate.
	/// 
	/// True is returned if no processing is needed
	/// False is returned after some processing is needed
	/// Exceptions indicate a processing error
	/// </summary>
	public interface RsyncUploadDelegate
	{
		/// <summary>
		/// Rsync start.
		/// </summary>
		bool RsyncStart (ushort blockSize, out ushort totalweak, out ushort maxIdBuffer, out ushort maxRecipeBuffer);

		/// <summary>
		/// done signals that no more weak hash batches follow.
		/// </summary>
		bool RsyncReadWeakHash (out ushort IdNext, out uint[] hash, out bool done);
		
		/// <summary>
		/// Each tuple pairs a block id with a hash value; the idle buffer counts say how many more
		/// ids or recipe chunks can be sent.
		/// </summary>
		bool RsyncComputeStrongHash (ushort[] ids, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<UInt16, UInt32>> hashes);
		
		// Recipe
		bool RsyncRecipeStart (uint fileoffset);
		
		bool RsyncRecipeData (byte[] rawData, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<ushort, uint>> hashes);
		
		bool RsyncRecipeBlocks (ushort[] blockIds, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<ushort, uint>> hashes);
		
		/// <summary>
		/// progress and done report the final state once the recipe is finished.
		/// </summary>
		bool RsyncRecipeEnd (out uint progress, out bool done);
	}
}

using System;
using System.Collections.Generic;
using Quabetix.Dex.Rsync;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Ag5Protocol
{
   /// <summary>
   /// The rsync upload's calls over the RSYNC requests and responses: each sends its request and
   /// reads the reply, and returns false when the reply does not come or the device refuses.
   /// </summary>
   public abstract partial class ProtocolSysDef : RsyncUploadDelegate
   {
      public bool RsyncStart(ushort blockSize, out ushort totalweak, out ushort maxIdBuffer, out ushort maxRecipeBuffer)
      {
         byte status;
         bool ok = RsyncStartReq(blockSize) & RsyncStartResp(out status, out totalweak, out maxIdBuffer, out maxRecipeBuffer);
         return ok && status == (byte)ERsyncStartStatus.OK;
      }

      public bool RsyncReadWeakHash(out ushort IdNext, out uint[] hash, out bool done)
      {
         ushort status;
         bool ok = RsyncReadWeakHashReq() & RsyncReadWeakHashResp(out status, out IdNext, out hash);
         done = status == (ushort)ERsyncReadWeakHashStatus.DONE;
         return ok;
      }

      public bool RsyncComputeStrongHash(ushort[] ids, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<UInt16, UInt32>> hashes)
      {
         byte[] pairs;
         bool ok = RsyncComputeStrongHashReq(ids) & RsyncComputeStrongHashResp(out progress, out idleIdBuffers, out idleRecipeBuffers, out pairs);
         hashes = HashPairs(pairs);
         return ok;
      }

      public bool RsyncRecipeStart(uint fileoffset)
      {
         return RsyncRecipeStartReq(fileoffset) & RsyncRecipeStartResp();
      }

      public bool RsyncRecipeData(byte[] rawData, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<ushort, uint>> hashes)
      {
         byte[] pairs;
         bool ok = RsyncRecipeDataReq(rawData) & RsyncRecipeDataResp(out progress, out idleIdBuffers, out idleRecipeBuffers, out pairs);
         hashes = HashPairs(pairs);
         return ok;
      }

      public bool RsyncRecipeBlocks(ushort[] blockIds, out uint progress, out ushort idleIdBuffers, out ushort idleRecipeBuffers, out List<Tuple<ushort, uint>> hashes)
      {
         byte[] pairs;
         bool ok = RsyncRecipeBlocksReq(blockIds) & RsyncRecipeBlocksResp(out progress, out idleIdBuffers, out idleRecipeBuffers, out pairs);
         hashes = HashPairs(pairs);
         return ok;
      }

      /// <summary>
      /// done once the device is idle again, having applied the whole recipe.
      /// </summary>
      public bool RsyncRecipeEnd(out uint progress, out bool done)
      {
         ushort status;
         bool ok = RsyncRecipeEndReq() & RsyncRecipeEndResp(out progress, out status);
         done = status == (ushort)ERsyncRecipeEndStatus.IDLE;
         return ok;
      }

      /// <summary>
      /// The pairs of u16 block id and u32 strong hash; none when the reply did not come.
      /// </summary>
      private static List<Tuple<ushort, uint>> HashPairs(byte[] pairs)
      {
         var hashes = new List<Tuple<ushort, uint>>();
         var s = new Typestream(pairs ?? new byte[0]);
         for (int i = 0; pairs != null && i + 6 <= pairs.Length; i += 6)
         {
            ushort id;
            uint hash;
            s.Get(out id);
            s.Get(out hash);
            hashes.Add(Tuple.Create(id, hash));
         }
         return hashes;
      }
   }
}

// Stand-in: the receiving side of the rsync delta upload on the simulated AG5. Its blocks are the
// flash as it was at START: weak hashes (the rolling sum RsyncSource uses) handed out in batches,
// strong hashes (CRC-32) of the blocks asked for, then a recipe of block ids and raw bytes written
// to the flash from the recipe's offset on.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Linq;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        /// <summary>
        /// Block ids the device takes per strong hash request, and recipe bytes per request.
        /// </summary>
        public const ushort RsyncIdBuffers = 64, RsyncRecipeBuffers = 1024;

        private const int WeakHashesPerAnswer = 100;

        private byte[] m_rsyncBlocks;
        private int m_blockSize;
        private int m_weakHashesSent;
        private uint m_recipeAddress;

        private void AddRsync()
        {
            On(5888, request =>
            {
                ushort blockSize;
                request.Get(out blockSize);
                if (blockSize == 0)
                {
                    return Answer((byte)1, (ushort)0, (ushort)0, (ushort)0);
                }
                m_blockSize = blockSize;
                m_rsyncBlocks = (byte[])Flash.Clone();
                m_weakHashesSent = 0;
                return Answer((byte)0, (ushort)BlockCount, RsyncIdBuffers, RsyncRecipeBuffers);
            });
            On(5896, request =>
            {
                // 1 BUSY with a batch of hashes, 2 DONE once all are out
                int first = m_weakHashesSent;
                uint[] hashes = Enumerable.Range(first, Math.Min(WeakHashesPerAnswer, BlockCount - first)).Select(WeakHash).ToArray();
                m_weakHashesSent += hashes.Length;
                return Answer((ushort)(hashes.Length > 0 ? 1 : 2), (ushort)first, (ushort)hashes.Length, hashes);
            });
            On(5900, request =>
            {
                ushort count;
                ushort[] ids;
                request.Get(out count);
                request.Get(out ids, count);
                return RecipeAnswer(ids);
            });
            On(5908, request =>
            {
                request.Get(out m_recipeAddress);
                return Answer();
            });
            On(5912, request =>
            {
                uint length;
                byte[] data;
                request.Get(out length);
                request.Get(out data, (int)length);
                WriteRecipe(data, 0, data.Length);
                return RecipeAnswer(new ushort[0]);
            });
            On(5916, request =>
            {
                uint count;
                ushort[] ids;
                request.Get(out count);
                request.Get(out ids, (int)count);
                foreach (ushort id in ids)
                {
                    WriteRecipe(m_rsyncBlocks, id * m_blockSize, m_blockSize);
                }
                return RecipeAnswer(new ushort[0]);
            });
            // The recipe is applied as it comes, so END finds the device idle (status 0)
            On(5920, request => Answer(m_recipeAddress, (ushort)0));
        }

        private int BlockCount
        {
            get { return m_rsyncBlocks.Length / m_blockSize; }
        }

        /// <summary>
        /// The rolling sum RsyncSource compares with, over one whole block.
        /// </summary>
        private uint WeakHash(int block)
        {
            var sum = new RollSum();
            sum.Init();
            for (int i = block * m_blockSize; i < (block + 1) * m_blockSize; i++)
            {
                sum.Rollin(m_rsyncBlocks[i]);
            }
            return sum.Digest();
        }

        /// <summary>
        /// Progress (the address the recipe reached), idle id and recipe buffers, and the strong
        /// hashes of the blocks asked for as pairs of u16 id, u32 CRC-32.
        /// </summary>
        private Typestream RecipeAnswer(ushort[] ids)
        {
            var pairs = new Typestream();
            foreach (ushort id in ids.Where(id => id < BlockCount))
            {
                pairs.Add(id);
                pairs.Add(Rsync.CalculateStrongHash(m_rsyncBlocks, id * m_blockSize, (id + 1) * m_blockSize));
            }
            byte[] bytes = pairs.ToBytes();
            return Answer(m_recipeAddress, RsyncIdBuffers, RsyncRecipeBuffers, (ushort)bytes.Length, bytes);
        }

        private void WriteRecipe(byte[] source, int offset, int length)
        {
            length = (int)Math.Min(length, Math.Max(0, Flash.Length - m_recipeAddress));
            Array.Copy(source, offset, Flash, m_recipeAddress, length);
            m_recipeAddress += (uint)length;
        }
    }
}

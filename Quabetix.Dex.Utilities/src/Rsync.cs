/*
 * Finds blocks of local data that a peer already holds and builds a recipe of literal bytes and
 * block ids for it, in the style of rsync. Calls must follow this order: SetSums loads the peer's
 * weak block sums, ScanImage slides RollSum over the data to record candidate matches, IdsNext and
 * ReceiveStrongHashes exchange CRC hashes for those candidates, and RecipeNext is called
 * repeatedly until done. All state is kept per RsyncSource instance in its position list and
 * pointers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// See https://en.wikipedia.org/wiki/Zlib Adler checksum
// http://www.faqs.org/rfcs/rfc1950.html

namespace Quabetix.Dex.Utilities {
    public class Rsync {

        /// <summary>
        /// endIndex is exclusive: Slice(s, 2, 5) yields elements 2, 3 and 4.
        /// </summary>
        public static List<T> Slice<T>(IEnumerable<T> source, int startIndex, int endIndex) {
            return source.Skip(startIndex).Take(endIndex - startIndex).ToList();
        }

        /// <summary>
        /// Covers bytes tail through front-1, the same span the rolling window held.
        /// </summary>
        public static uint CalculateStrongHash(byte[] data, int tail, int front) {
            return Crc32.Compute(data, tail, front - tail, uint.MaxValue);
        }

        public static byte[] ByteSlice(byte[] source, int offset, int end) {
            int length = end - offset;
            byte[] dest = new byte[length];
            Array.Copy(source, offset, dest, 0, length);
            return dest;
        }
    }

    public class RollSum {

        /// <summary>
        /// This constant is added to every byte before summing.
        /// </summary>
        private byte ROLLSUM_CHAR_OFFSET = 31;
        /// <summary>
        /// [0] is the window length, [1] is the sum of the offset bytes, and [2] is the sum of the
        /// running [1] values. All of them wrap as unchecked uint arithmetic.
        /// </summary>
        private uint[] m_sum;

        /// <summary>
        /// Must be called before Rollin or Rollout, and again to start a fresh window.
        /// </summary>
        public void Init() {
            m_sum = new uint[3];
        }

        public void Rollin(byte c) {
            m_sum[1] += (uint)c + ROLLSUM_CHAR_OFFSET;
            m_sum[2] += m_sum[1];
            m_sum[0] += 1;
        }

        /// <summary>
        /// The oldest byte went into every one of the [0] prefix sums, so it is removed [0] times
        /// from [2]. Example: after Rollin 0 then 1, [1]=63 and [2]=94. Rollout 0 leaves 32 and 32,
        /// the same as Rollin 1 alone.
        /// </summary>
        public void Rollout(byte c) {
            m_sum[1] -= (uint)c + ROLLSUM_CHAR_OFFSET;
            m_sum[2] -= m_sum[0] * ((uint)c + ROLLSUM_CHAR_OFFSET);
            m_sum[0] -= 1;
        }

        public uint Digest() {
            // The low 16 bits of [2] go in the high half and the low 16 bits of [1] go in the low
            // half.
            return ((m_sum[2] & 0xffff) << 16) | (m_sum[1] & 0xffff);
        }
    }

    public class RsyncSource {

        private byte[] m_fileData;
        private int m_blockSize;
        /// <summary>
        /// Maps a weak sum to the id of the first block that had it.
        /// </summary>
        private Dictionary<uint, ushort> m_sumIdDb;
        private Dictionary<ushort, uint> m_requestedIds;

        /// <summary>
        /// Each entry is (file offset, block id, local CRC), appended in scan order, so offsets
        /// increase.
        /// </summary>
        private List<Tuple<int, ushort, uint>> m_positionList;

        private Dictionary<ushort, uint> m_sinkStrongHashes;

        private int m_recipeFilePointer;
        private int m_recipeListPointer;
        private int m_idsPointer;

        public RsyncSource(byte[] fileData, int blockSize) {
            m_fileData = fileData;
            m_blockSize = blockSize;
            m_sumIdDb = new Dictionary<uint, ushort>();
            m_requestedIds = new Dictionary<ushort, uint>();
            m_positionList = new List<Tuple<int, ushort, uint>>();
            m_sinkStrongHashes = new Dictionary<ushort, uint>();
            m_recipeFilePointer = 0;
            m_recipeListPointer = 0;
            m_idsPointer = 0;
        }

        /// <summary>
        /// Ids are given out consecutively from id, and a repeated sum keeps its first id.
        /// </summary>
        public void SetSums(ushort id, IEnumerable<uint> block_sums) {
            foreach (uint sum in block_sums) {
                if (!m_sumIdDb.ContainsKey(sum)) {
                    m_sumIdDb[sum] = id;
                }
                id += 1;
            }
        }

        public void ScanImage(int fileoffset) {
            m_recipeListPointer = 0;
            m_recipeFilePointer = fileoffset;

            RollSum rollsum = new RollSum();
            rollsum.Init();

            int front = m_recipeFilePointer;
            int tail = m_recipeFilePointer;

            while (front < m_fileData.Length) {

                rollsum.Rollin(m_fileData[front]);
                front += 1;

                // Only full windows are tested, so a final stretch shorter than a block is never
                // matched.
                if ((front - tail) == m_blockSize) {

                    uint weak = rollsum.Digest();

                    // No match: slide the window forward by one byte.
                    if (!m_sumIdDb.ContainsKey(weak)) {
                        rollsum.Rollout(m_fileData[tail]);
                        tail += 1;
                    } else {
                        // Weak match: record it and restart the window right after the block, so
                        // matches never overlap. The strong hash is checked later, in RecipeNext.
                        ushort id = m_sumIdDb[weak];
                        uint strong = Rsync.CalculateStrongHash(m_fileData, tail, front);
                        m_positionList.Add(Tuple.Create(tail, id, strong));
                        rollsum.Init();
                        tail = front;
                    }
                }
            }
        }

        public void ReceiveStrongHashes(List<Tuple<ushort, uint>> idHashList) {
            foreach (var idHash in idHashList) {
                ushort id = idHash.Item1;
                uint strongHash = idHash.Item2;
                m_sinkStrongHashes[id] = strongHash;
            }
        }

        /// <summary>
        /// Returns up to length ids not yet requested, in scan order.
        /// </summary>
        public ushort[] IdsNext(int length) {
            List<ushort> ids = new List<ushort>();
            int i = m_idsPointer;
            for (; i < m_positionList.Count() && ids.Count() < length; i++) {
                ushort id = m_positionList[i].Item2;
                if (!m_requestedIds.ContainsKey(id)) {
                    m_requestedIds[id] = 0;
                    ids.Add(id);
                }
            }
            // The pointer moves only past the entries examined, so the next call resumes there
            // once length ids have been collected.
            m_idsPointer = i;
            return ids.ToArray();
        }

        /// <summary>
        /// Each true return carries either literal bytes or a run of ids, never both. Example with
        /// block 4 and length 18, verified at 0, 4 and 12: ids [0's,4's], then bytes 8-11, then
        /// [12's id], then bytes 16-17 with done.
        /// </summary>
        public bool RecipeNext(out List<byte> returnbytes, out List<ushort> returnids, out bool done) {
            done = false;
            returnbytes = new List<byte>();
            returnids = new List<ushort>();
            List<ushort> runids = new List<ushort>();

            int runPtr = m_recipeListPointer;
            int filePtr = m_recipeFilePointer;
            while (runPtr < m_positionList.Count()) {
                Tuple<int, ushort, uint> tuple = m_positionList[runPtr];
                int pos = tuple.Item1;
                ushort id = tuple.Item2;
                uint strong = tuple.Item3;
                if (pos < filePtr) {
                    runPtr += 1;
                    continue;
                }
                if (!m_sinkStrongHashes.ContainsKey(id)) {
                    // The pointers are not saved, so after more hashes arrive the next call
                    // rescans from the same place.
                    return false; // Need more hashes in order to proceed
                }
                uint sinkHash = m_sinkStrongHashes[id];
                if (sinkHash != strong) {
                    Console.Error.WriteLine("INFO: Skipping non-matching StrongHash at pos={0} id={1}", pos, id);
                    runPtr += 1;
                    // A rejected block's bytes are later sent as literal bytes.
                    continue;
                }
                if (pos > filePtr) { // Insert missing bytes
                    if (runids.Count() > 0) { // Push pending ids first
                        m_recipeFilePointer = filePtr;
                        m_recipeListPointer = runPtr;
                        returnids = runids;
                        return true;
                    }
                    returnbytes.AddRange(Rsync.ByteSlice(m_fileData, filePtr, pos));
                    m_recipeFilePointer = pos;
                    m_recipeListPointer = runPtr;
                    return true;
                }
                runids.Add(id);
                runPtr += 1;
                filePtr += m_blockSize;
            }

            m_recipeFilePointer = filePtr;
            m_recipeListPointer = runPtr;

            // The remaining run is returned first. The tail bytes and done come on the next call.
            if (runids.Count() > 0) {
                returnids = runids;
                return true;
            }

            returnbytes.AddRange(Rsync.ByteSlice(m_fileData, m_recipeFilePointer, m_fileData.Length));
            m_recipeFilePointer = m_fileData.Length;
            done = true;
            return true;
        }
    }
}

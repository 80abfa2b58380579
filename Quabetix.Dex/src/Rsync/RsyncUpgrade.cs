/*
 * Uploads an image with an rsync-style delta exchange through RsyncUploadDelegate. It reads the
 * device's weak block hashes into RsyncSource, scans the image for matching blocks from
 * fileoffset, and then streams a recipe of block ids and raw bytes while passing back the strong
 * hashes the device returns. Sending is paced by the idle buffer counts the device reports in each
 * reply. Progress goes to two sub-monitors of the caller's ProgressMonitor, and transfer
 * statistics are written to standard error at the end; any failed exchange returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabetix.Dex.Rsync;
using Quabetix.Dex.Utilities;
using System.Threading;
namespace Quabetix.Dex.Rsync
{
    public class RsyncUpgrade
    {
        private RsyncUploadDelegate m_protocol;
        /// <summary>
        /// Per-packet limit: raw recipe bytes are capped at this value, and two-byte block ids at
        /// half of it.
        /// </summary>
        private ushort m_maxSendSize;

        private ProgressMonitor m_progressReadHashes;
        private ProgressMonitor m_progressSendRecipe;

        private RsyncSource m_rsync;

        /// <summary>
        /// Kept in fields for RsyncInput, which scales recipe progress over the bytes from
        /// m_fileoffset to the end.
        /// </summary>
        private byte[] m_fileData;
        private int m_fileoffset;


        public RsyncUpgrade(RsyncUploadDelegate owner, ushort maxSendSize)
        {
            m_protocol = owner;
            m_maxSendSize = maxSendSize;
        }

        public bool Upload(byte[] fileData, ushort blockSize, int fileoffset, ProgressMonitor rsyncprogress)
        {
            m_fileData = fileData;
            m_fileoffset = fileoffset;


            // Share of the image past fileoffset: offset 0 gives 1.0 and a half-uploaded image
            // 0.5, scaling the recipe step's weight of 300.
            double flashprogress = (m_fileData.Length - fileoffset) / (double)m_fileData.Length;

            m_progressReadHashes = rsyncprogress.AddSub(15, 3000, "Read weak hashes");
            m_progressSendRecipe = rsyncprogress.AddSub(300 * flashprogress, m_fileData.Length - fileoffset, "Send recipe");

            m_progressReadHashes.Start();

            // Set up the rsync source over the image
            m_rsync = new RsyncSource(m_fileData, blockSize);

            ushort totalWeak, idleBlockIDBuffers, idleBlockDataBuffers;

            if (!m_protocol.RsyncStart(blockSize, out totalWeak, out idleBlockIDBuffers, out idleBlockDataBuffers))
            {
                return false;
            }

            ushort idleIdBuffers = idleBlockIDBuffers;
            ushort idleRecipeBuffers = idleBlockDataBuffers;

            // Weight becomes the number of weak hashes, matching Accumulate below, which counts
            // hashes received.
            m_progressReadHashes.UpdateWeight(totalWeak);

            while (true)
            {
                ushort firstId;
                uint[] hashes;

                bool last;

                if (!m_protocol.RsyncReadWeakHash(out firstId, out hashes, out last))
                    return false;

                m_progressReadHashes.Accumulate(hashes.Length);

                // compute hashes while the targets cache buffer is filling
                m_rsync.SetSums(firstId, hashes);

                // The hashes arriving with the last flag are passed to SetSums before leaving.
                if (last)
                    break;
                Thread.Sleep(12);
            }

            // Scan over file while searching for matching offsets
            m_rsync.ScanImage(fileoffset);

            m_progressReadHashes.Stop();

            bool progressOK;
            m_progressSendRecipe.Start();
            if (!m_protocol.RsyncRecipeStart((uint)fileoffset))
                return false;

            List<byte> dataQueBuffer = new List<byte>();
            List<ushort> idQueBuffer = new List<ushort>();
            List<Tuple<ushort, uint>> hashpairs;

            int dataHit = 0;
            int dataWithMisses = 0;
            int matchesQueued = 0;
            uint progress = 0;
            //  Do the actual delta search and exchange
            progressOK = false;
            bool noMoreData = false;
            // progressOK stays false, so the loop ends only at the break once RecipeNext reports
            // empty queues with no more data, or at a failed exchange.
            do
            {
                bool computeStrongHashes = false;

                if (idQueBuffer.Count() > 0)
                {
                    // Sends when the device's idle count covers the queue or 100 entries,
                    // whichever is smaller; otherwise the round goes to strong hashes.
                    if (idleRecipeBuffers >= Math.Min(100, idQueBuffer.Count()))
                    {
                        // Return queued block ids to the target device
                        ushort numBlocksToSend = (ushort)Math.Min(idleRecipeBuffers / 2, idQueBuffer.Count());
                        numBlocksToSend = (ushort)Math.Min(numBlocksToSend, m_maxSendSize / 2);     // no more ids than fit in the packet
                        // Ids leave the queue only after the device has accepted them.
                        if (!m_protocol.RsyncRecipeBlocks(idQueBuffer.Take(numBlocksToSend).ToArray(), out progress, out idleIdBuffers, out idleRecipeBuffers, out hashpairs))
                            return false;
                        idQueBuffer.RemoveRange(0, numBlocksToSend);
                        matchesQueued += hashpairs.Count();

                        RsyncInput(progress, idleIdBuffers, idleRecipeBuffers, hashpairs);
                    }
                    // Set after every id round, whether or not ids were sent, so strong hashes
                    // keep flowing alongside block ids.
                    computeStrongHashes = true;
                }
                else if (dataQueBuffer.Count() > 0)
                {
                    // Same pacing rule for raw bytes; if the device has too little room, the round
                    // computes strong hashes instead.
                    if (idleRecipeBuffers >= Math.Min(100, dataQueBuffer.Count()))
                    {
                        // Return queued raw recipe data to the target device
                        ushort actualtransfersize = (ushort)Math.Min(idleRecipeBuffers, dataQueBuffer.Count());
                        actualtransfersize = Math.Min(actualtransfersize, m_maxSendSize);  // maximum kind of packet content without assembling and splitting
                        if (!m_protocol.RsyncRecipeData(dataQueBuffer.Take(actualtransfersize).ToArray(), out progress, out idleIdBuffers, out idleRecipeBuffers, out hashpairs))
                            return false;
                        dataQueBuffer.RemoveRange(0, actualtransfersize);
                        matchesQueued += hashpairs.Count();
                        RsyncInput(progress, idleIdBuffers, idleRecipeBuffers, hashpairs);
                    }
                    else
                    {
                        computeStrongHashes = true;
                    }
                }
                else // queues empty; collect more recipe data
                {
                    // ask for next compound data block
                    if (m_rsync.RecipeNext(out dataQueBuffer, out idQueBuffer, out noMoreData))
                    {
                        // RecipeNext replaces both queues, and the totals feed the statistics at
                        // the end.
                        dataHit += idQueBuffer.Count();
                        dataWithMisses += dataQueBuffer.Count();

                        // finished when no more recipe remains and no more date exists
                        if (idQueBuffer.Count() == 0 && dataQueBuffer.Count() == 0 && noMoreData)
                            break;
                    }
                    else
                    {
                        // No recipe is ready yet, so this round asks for strong hashes.
                        computeStrongHashes = true;
                    }
                }

                if (computeStrongHashes)
                {
                    // compute strong hashes for next mass of blocks
                    ushort[] blockids = m_rsync.IdsNext(idleIdBuffers);
                    // A failure here stops the upload.
                    if (!m_protocol.RsyncComputeStrongHash(blockids, out progress, out idleIdBuffers, out idleRecipeBuffers, out hashpairs))
                        return false;
                    RsyncInput(progress, idleIdBuffers, idleRecipeBuffers, hashpairs);
                    matchesQueued += hashpairs.Count();
                    // Pause after each strong-hash request.
                    Thread.Sleep(100);
                }
            } while (!progressOK);

            // Check recipe has been downloaded
            bool recipeFinished = false;
            uint lastaddr;
            do
            {
                // Polls until the device reports the recipe finished, updating progress from the
                // last address it reports.
                if (!m_protocol.RsyncRecipeEnd(out lastaddr, out recipeFinished))
                    return false;

                m_progressSendRecipe.UpdatePercent(100.0 * ((long)lastaddr - fileoffset) / (m_fileData.Length - fileoffset));
                m_progressSendRecipe.CalculateEstimate(100, 1);
                Thread.Sleep(100);
            } while (recipeFinished != true);
            m_progressSendRecipe.Stop();

            double estimateTotal = m_progressReadHashes.m_estimate + m_progressSendRecipe.m_estimate;

            // Byte estimate: two per id sent and per strong-hash match and one per raw byte; the
            // receive side counts four per weak hash and six per match.
            int txTotal = (dataHit * 2 + matchesQueued * 2 + dataWithMisses * 1);
            int rxTotal = (totalWeak * 4 + matchesQueued * 6);
            int busTotal = txTotal + rxTotal;

            Console.Error.WriteLine("ReadWeakHash    = {0,5:f1} seconds", m_progressReadHashes.m_estimate);
            Console.Error.WriteLine("RecipeData      = {0,5:f1} seconds", m_progressSendRecipe.m_estimate);
            Console.Error.WriteLine("Tx bandwidth    = {0,5:f1} kbytes/s", txTotal / estimateTotal / 1000);
            Console.Error.WriteLine("Effective bw    = {0,5:f1} kbytes/s", fileData.Length / estimateTotal / 1000);
            Console.Error.WriteLine("Blocks total    = {0,5}", totalWeak);
            Console.Error.WriteLine("Blocks used     = {0,5}", dataHit);
            Console.Error.WriteLine("Blocks approved = {0,5}", matchesQueued);
            Console.Error.WriteLine("TX raw   ={0,7} bytes", dataWithMisses);
            Console.Error.WriteLine("TX sum   ={0,7} bytes", txTotal);
            Console.Error.WriteLine("RX       ={0,7} bytes", rxTotal);
            Console.Error.WriteLine("BW total ={0,7} bytes", busTotal);
            // Integer percentage of the image size over the bus bytes; above 100 means the
            // exchange moved fewer bytes than the image holds.
            Console.Error.WriteLine("Speed    ={0,6}%", 100 * fileData.Length / busTotal);
            return true;
        }

        /// <summary>
        /// Passes strong-hash replies to RsyncSource and moves recipe progress only once the
        /// device's progress is past fileoffset, since the percentage is measured from there.
        /// </summary>
        private void RsyncInput(uint progress, int idleIdBuffers, int idleRecipeBuffers, List<Tuple<ushort, uint>> hashpairs)
        {
            m_rsync.ReceiveStrongHashes(hashpairs);
            if (progress > m_fileoffset)
            {
                m_progressSendRecipe.UpdatePercent(100.0 * ((long)progress - m_fileoffset) / (m_fileData.Length - m_fileoffset));
            }
            m_progressSendRecipe.CalculateEstimate(100, 1);
        }
    }
}

/*
 * Holds payloads by response id, with a first-in first-out queue per id. Put appends to an id's
 * queue and Take removes its oldest payload. An id's entry is dropped once Take finds its queue
 * empty.
 */
using System.Collections.Concurrent;


namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// store the received
    ///  Id -> Packages[]
    /// </summary>
    public class IdResponsesDict
    {
        private ConcurrentDictionary<int, ConcurrentQueue<byte[]>> _responseDict = new ConcurrentDictionary<int, ConcurrentQueue<byte[]>>();
        public void Put(int responseId, byte[] payload)
        {
            if(!_responseDict.ContainsKey(responseId))
            {
                var newQueue = new ConcurrentQueue<byte[]>();
                _responseDict[responseId] = newQueue;
            }

            var respQueue = _responseDict[responseId];
            respQueue.Enqueue(payload);
        }

        // return the first of this protocolid; remove from store
        public bool Take(int responseId, out byte[] payload)
        {
            // An id never put, or already dropped, gives a null payload and false.
            if(!_responseDict.ContainsKey(responseId))
            {
                payload = null;
                return false;
            }
            var respQueue = _responseDict[responseId];
            bool tryDequeue = respQueue.TryDequeue(out payload);
            if(!tryDequeue)
            {
                // An emptied queue is removed only here, on a failed dequeue, so the next Put for
                // that id creates a fresh queue.
                _responseDict.TryRemove(responseId, out respQueue);
            }

            return tryDequeue;
        }

        public void Clear()
        {
            _responseDict.Clear();
        }
    }
}

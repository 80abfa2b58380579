/*
 * Declares the exchange contract: send a payload under an id, then read the reply expected under
 * an id.
 */
namespace Quabetix.Dex.AudiodongleProtocol
{
    public abstract class ProtocolBase
    {
        #region Abstract methods
        public abstract bool SendRequest(byte[] request, int requestId);
        public abstract bool ReadResponse(int responseId, out byte[] responseData);        
        #endregion
    }
}

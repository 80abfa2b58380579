/*
 * Abstract send and read pair that a concrete protocol implements.
 */
namespace Quabetix.Dex.TvleaProtocol
{
    public abstract class ProtocolBase
    {
        public abstract bool SendRequest(byte[] request, int requestId);
        public abstract bool ReadResponse(int responseId, out byte[] responseData);
    }
}

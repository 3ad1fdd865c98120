/*
 * Base class for parsers that rebuild a response from chunks as they arrive. A request is
 * registered with OnRequest, and then each received chunk is passed to Process until it returns
 * Full. After that, CrcCheck and Data hold the outcome.
 */
namespace Ied.Protocols
{
    public abstract class DataProcessor
    {
        protected int DataBlocksCount;
        protected int ReceivedLength;
        protected int ResponseLength;
        protected byte[] Buffer;
        protected byte[] Response;
        protected byte[] Request;

        /// <summary>
        /// Clears all state left by the previous exchange. Call it before the first Process call
        /// for each request: subclasses decide whether to look for a frame start by checking
        /// whether Response is null, and Modbus also reads Request.
        /// </summary>
        public virtual void OnRequest(byte[] request)
        {
            Request = request;
            Buffer = null;
            Response = null;
            ResponseLength = 0;
            ReceivedLength = 0;
            CrcCheck = false;
            Data = null;
        }

        /// <summary>
        /// Ответ получен без ошибок в контрольной сумме.
        /// </summary>
        public bool CrcCheck { get; protected set; }

        /// <summary>
        /// Массив байтов пакета данных.
        /// </summary>
        public byte[] Data { get; protected set; }

        public abstract DataProcessResult Process(byte[] data);
    }
}

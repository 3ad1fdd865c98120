/*
 * Holds the state both transports share: the physical link, the frame being rebuilt, parked short
 * chunks and the last ASDU sent.
 */
using Ied.Protocols.Iec101;

namespace Ied
{
    public abstract class EnipServiceTransportBase
    {
        protected int ReceivedLength, AnswerLength;
        protected byte[] IncomingData, temp;
        protected Asdu LastAsdu;

        protected IEnipServicePhysical physical;

        static protected int delayCoefficient = 8;
        /// <summary>
        /// 8 × 960000 = 7,680,000, divided by the bit rate to size serial timeouts.
        /// </summary>
        static protected int connectTimeOutConstant = delayCoefficient * 960000;

        public int BitRate
        {
            get { return this.physical.BitRate; }
        }

        public bool IsConnected
        {
            get { return this.physical.IsConnected; }
        }

        protected EnipServiceTransportBase()
            : base()
        {
        }
    }
}

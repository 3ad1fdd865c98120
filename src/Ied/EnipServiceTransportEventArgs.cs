/*
 * Carries the ASDU of a received answer to transport event handlers; Empty has a null Asdu and
 * serves events that carry no data.
 */
using System;

using Ied.Protocols.Iec101;

namespace Ied
{
    public class EnipServiceTransportEventArgs : EventArgs
    {
        public Asdu Asdu { get; private set; }

        public static readonly EnipServiceTransportEventArgs Empty = new EnipServiceTransportEventArgs();

        public EnipServiceTransportEventArgs() : base()
        {
        }

        public EnipServiceTransportEventArgs(Asdu asdu) : base()
        {
            this.Asdu = asdu;
        }
    }
}

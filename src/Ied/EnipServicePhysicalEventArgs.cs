/*
 * Carries an optional byte payload for physical-link events; the parameterless form, shared as
 * Empty, leaves Data null.
 */
using System;

namespace Ied {
    public class EnipServicePhysicalEventArgs : EventArgs {

        public byte[] Data { get; private set; }

        public EnipServicePhysicalEventArgs() {
        }

        public EnipServicePhysicalEventArgs(byte[] data) {
            Data = data;
        }

        public static readonly new EnipServicePhysicalEventArgs Empty = new EnipServicePhysicalEventArgs(); 
    }
}

using System;
using Ied.Protocols.Iec101;

namespace Ied.Protocols.Iec104
{
    public class RequestBuilder:IRequestBuilder
    {
        private const byte PacketHeader = 0x68;
        private byte[] packet;


        public RequestBuilder(Acpi acpi)
        {
            if (acpi.Format == AcpiFormat.FormatI)
            {
                throw new InvalidOperationException("Кадр формата I должен содержать ASDU");
            }
            else
            {
                packet = new byte[6];
                packet[0] = PacketHeader;
                packet[1] = Acpi.Length;
                acpi.GetBytes().CopyTo(packet, 2);
            }
        }

        public RequestBuilder(Acpi acpi, Asdu asdu)
        {
            packet = new byte[6 + asdu.Length];
            packet[0] = PacketHeader;
            // Example: an Asdu without data is 9 bytes, so the length byte is 13 and the packet is
            // 15 bytes.
            packet[1] = (byte)(Acpi.Length + asdu.Length);
            acpi.GetBytes().CopyTo(packet, 2);
            asdu.GetBytes().CopyTo(packet, 6);
        }


        public byte[] GetBytes()
        {
            return packet;
        }
    }
}

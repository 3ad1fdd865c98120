/*
 * Builds an 18-byte FT3 request with this layout: start bytes 0x05 0x64, the address at index 4,
 * the command code at index 6, up to 9 parameter bytes from index 7, and a checksum in the last
 * two bytes. Bytes that are not set stay zero.
 */
using System;

namespace Ied.Protocols.FT3
{
    public class RequestBuilder : IRequestBuilder
    {
        private byte[] packet;


        public RequestBuilder(byte address, Command command) : this(address, command.Code, null)
        {
        }

        public RequestBuilder(byte address, byte command) : this(address, command, null)
        {
        }

        public RequestBuilder(byte address, Command command, byte[] parameters) : this(address, command.Code, parameters)
        {
        }

        public RequestBuilder(byte address, byte command, byte[] parameters)
        {
            packet = new byte[18];
            packet[0] = 0x05;
            packet[1] = 0x64;
            packet[4] = address;
            packet[6] = command;

            if (parameters != null)
            {
                // Parameter bytes beyond the ninth are cut off without notice.
                Array.Copy(parameters, 0, packet, 7, Math.Min(9, parameters.Length));
            }

            // Crc caps its range at index 16, so exactly bytes 2 to 15 are covered.
            byte[] crc = BitConverter.GetBytes(Ied.Protocols.FT3.FT3.Crc(packet, 2, 14));
            crc.CopyTo(packet, packet.Length - 2);
        }


        public byte[] GetBytes()
        {
            return packet;
        }
    }
}

/*
 * Builds Modbus RTU requests of three kinds: a frame of address, function, register and value; a
 * write that switches a coil on; and a multi-register write. Each kind ends with a CRC over all
 * the bytes before it, written with BitConverter.
 */
namespace Ied.Protocols.Modbus
{
    public class RequestBuilder : IRequestBuilder
    {
        private byte[] packet;

        public RequestBuilder(byte address, byte command, ushort registerAddress, ushort value)
        {
            packet = new byte[8];
            packet[0] = address;
            packet[1] = command;
            ModbusBitConverter.GetBytes(registerAddress).CopyTo(packet, 2);

            ModbusBitConverter.GetBytes(value).CopyTo(packet, 4);

            System.BitConverter.GetBytes(Modbus.Crc(packet, 0, 6)).CopyTo(packet, 6);
        }

        public RequestBuilder(byte address, ushort coilAddress)
        {
            packet = new byte[8];
            packet[0] = address;
            packet[1] = 5;
            ModbusBitConverter.GetBytes(coilAddress).CopyTo(packet, 2);
            // The value 0xff 0x00 switches the coil on; byte 5 stays zero.
            packet[4] = 0xff;

            System.BitConverter.GetBytes(Modbus.Crc(packet, 0, 6)).CopyTo(packet, 6);
        }

        public RequestBuilder(byte address, byte command, ushort registerAddress, byte[] values)
        {
            packet = new byte[9 + values.Length];
            packet[0] = address;
            packet[1] = command;
            ModbusBitConverter.GetBytes(registerAddress).CopyTo(packet, 2);
            // The quantity fills only index 5, and index 4 stays 0. For example, 4 value bytes
            // give a quantity of 2, a byte count of 4 and a packet of 13 bytes.
            packet[5] = (byte)(values.Length / 2);
            packet[6] = (byte)(values.Length);
            values.CopyTo(packet, 7);
            System.BitConverter.GetBytes(Modbus.Crc(packet, 0, packet.Length - 2)).CopyTo(packet, packet.Length - 2);
        }


        public byte[] GetBytes()
        {
            return packet;
        }
    }
}

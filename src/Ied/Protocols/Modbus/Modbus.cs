/*
 * Rebuilds Modbus RTU replies to the request set by OnRequest and validates their CRC. Process
 * waits until it can read the function code, then works out the expected length from the request's
 * function code and, for reads, the byte count. It collects chunks until that length is reached
 * and then calls Check. Exception replies and mismatched function codes end the exchange with
 * None. RequestBuilder also uses Crc to sign requests.
 */
using System;

namespace Ied.Protocols.Modbus
{
    public class Modbus : DataProcessor
    {
        public static ushort Crc(byte[] buffer)
        {
            return Crc(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// endIndex is exclusive. This is the Modbus CRC-16, with initial value 0xffff and
        /// reflected polynomial 0xA001.
        /// </summary>
        public static ushort Crc(byte[] buffer, int startIndex, int endIndex)
        {
            int crc = 0xffff;

            for (int i = startIndex; i < endIndex; i++)
            {
                crc ^= buffer[i];

                for (int j = 0; j < 8; j++)
                {
                    // arg holds the bit about to be shifted out. crc is never negative, so % 2
                    // gives 0 or 1.
                    int arg = crc % 2;
                    crc >>= 1;

                    if (arg == 1)
                    {
                        crc ^= 0xA001;
                    }
                }
            }

            return (ushort)crc;
        }

        private static ushort RotateBitsLeft(ushort x, short n)
        {
            return (ushort)((x << n) | (x >> n));
        }

        public override DataProcessResult Process(byte[] data)
        {
            int length = data.Length;

            if (length == 0)
            {
                return DataProcessResult.None;
            }

            if (Response == null)
            {
                // A chunk of fewer than 3 bytes, or any chunk while bytes are already buffered, is
                // collected first.
                if (length <= 2 || Buffer != null)
                {
                    if (Buffer == null)
                    {
                        // A first fragment is kept unless its second byte is 0x00; a one-byte
                        // fragment is always kept.
                        if (data.Length < 2 || data[1] != 0x00)
                        {
                            Buffer = data;
                        }

                        return DataProcessResult.Part;
                    }
                    else
                    {
                        var result = new byte[Buffer.Length + length];
                        Buffer.CopyTo(result, 0);
                        data.CopyTo(result, Buffer.Length);

                        // Buffering continues until more than 4 bytes have been gathered.
                        if (result.Length > 4)
                        {
                            Buffer = null;
                            data = result;
                            length = data.Length;
                        }
                        else
                        {
                            Buffer = result;
                            return DataProcessResult.Part;
                        }
                    }
                }

                // Continues only for a normal reply. A function code with its high bit set is an
                // exception response and yields None.
                if (length > 2 && (data[1] & 0x80) == 0x00)
                {
                    ResponseLength = 0;

                    if (Request[1] == data[1])
                    {
                        switch (Request[1])
                        {
                            case 0x01:
                            case 0x03:
                                // For reads, bytes 4 and 5 of the request are the quantity; up to
                                // 125 registers need byte 5 alone. Registers take 2 bytes each;
                                // coils are packed 8 to a byte. Example: 10 coils give 2 bytes.
                                int byteCount = Request[5] * 2;

                                if (Request[1] == 0x01)
                                {
                                    // Function 0x01 uses the full 16-bit quantity; for example, 20
                                    // coils give ceil(20/8) = 3 bytes.
                                    byteCount = (int)Math.Ceiling((Request[4] * 256 + Request[5]) / 8.0);
                                }

                                // If the reply's byte count differs from the expected one,
                                // ResponseLength stays 0 and the reply is dropped with None.
                                if (data[2] == byteCount)
                                {
                                    // Address, function, byte count and the 2-byte CRC add 5
                                    // bytes; for example, 3 registers give 6 + 5 = 11 bytes.
                                    ResponseLength = byteCount + 5;
                                }

                                break;
                            case 0x05:
                            case 0x06:
                                // Single writes are echoed, so the reply is as long as the
                                // request.
                                ResponseLength = Request.Length;
                                break;
                            case 0x10:
                                // A multiple-register write is answered with the address,
                                // function, start, quantity and CRC, which is 8 bytes.
                                ResponseLength = 8;
                                break;
                        }
                    }

                    if (ResponseLength == 0)
                    {
                        return DataProcessResult.None;
                    }

                    Response = new byte[ResponseLength];
                }
                else
                {
                    return DataProcessResult.None;
                }
            }

            if (Response != null)
            {
                if (length + ReceivedLength <= ResponseLength)
                {
                    // The chunk that carried the header is copied from its start, so Response
                    // begins at the address byte.
                    Array.Copy(data, 0, Response, ReceivedLength, length);
                    ReceivedLength += length;

                    if (ReceivedLength == ResponseLength)
                    {
                        Check(Response);
                        return DataProcessResult.Full;
                    }
                    else
                    {
                        return DataProcessResult.Part;
                    }
                }
                else
                {
                    // Bytes past the expected length are dropped.
                    int arg = ResponseLength - ReceivedLength;
                    Array.Copy(data, 0, Response, ReceivedLength, arg);
                    Check(Response);
                    return DataProcessResult.Full;
                }
            }

            return DataProcessResult.None;
        }

        /// <summary>
        /// The last two bytes hold the CRC of everything before them. Data is set only when it
        /// matches; otherwise Data stays null, as OnRequest left it.
        /// </summary>
        private void Check(byte[] data)
        {
            int crcIndex = data.Length - 2;
            CrcCheck = BitConverter.ToUInt16(data, crcIndex) == Crc(data, 0, crcIndex);

            if (CrcCheck)
            {
                Data = data;
            }
        }
    }
}

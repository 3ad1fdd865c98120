/*
 * Rebuilds FT3 responses from serial chunks and checks their per-block checksums. Process buffers
 * short fragments until it sees the start bytes 0x05 0x64 (optionally after a 0xff) and a payload
 * length byte. It then sizes the whole response from that length, copies chunks in, and on
 * completion calls Check, which moves the payload of each block into Data without its two checksum
 * bytes. Crc is shared with RequestBuilder to sign outgoing packets, and GetTime turns a device
 * count of seconds into a DateTime.
 */
using System;

namespace Ied.Protocols.FT3
{
    /// <summary>
    /// Протокол УСО.
    /// </summary>
    public class FT3 : DataProcessor
    {
        /// <summary>
        /// Payload bytes per block; each block is followed by a 2-byte checksum.
        /// </summary>
        private const int PayloadMaxLength = 14;

        /// <summary>
        /// Дата "0 секунд от точки начала отсчётов".
        /// </summary>
        private static readonly DateTime Year2000;

        static FT3()
        {
            Year2000 = DateTime.Parse("01.01.2000 00:00:00");
        }

        public static DateTime GetTime(int secondsSinceYear2000)
        {
            // TicksPerSecond is a long, so the product is computed as a long and cannot overflow.
            // Example: 86400 seconds gives the next day at 00:00.
            return new DateTime(Year2000.Ticks + secondsSinceYear2000 * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Расчет контрольной суммы.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static ushort Crc(byte[] buffer, int startIndex, int length)
        {
            ushort crc = 0x0000;
            byte value;
            int end = length + startIndex;

            // The end is capped two bytes before the end of the buffer, so the trailing checksum
            // slot is never included even if length reaches past it.
            if (end > buffer.Length - 2)
            {
                end = buffer.Length - 2;
            }

            for (int i = startIndex; i < end; i++)
            {
                value = buffer[i];

                for (int j = 0; j < 8; j++)
                {
                    // Moves the current top bit of value into bit 15 of crc, because (value &
                    // 0x80) * 0x100 is either 0 or 0x8000.
                    crc ^= (ushort) ((value & 0x80) * 0x100);

                    // If bit 15 is set, crc shifts in a 1 and is XORed with 0x9eb2; otherwise it
                    // just shifts in a 0.
                    if ((crc & 0x8000) == 0x8000)
                    {
                        crc = (ushort) ((crc << 1) | 1);
                        crc ^= 0x9eb2;
                    }
                    else
                    {
                        crc <<= 1;
                    }

                    value <<= 1;
                }
            }

            // Swaps the two bytes. On a little-endian machine, RequestBuilder's BitConverter write
            // and Check's ToUInt16 read then both put the high byte of the computed value first.
            return RotateBitsLeft(crc, 8);
        }

        /// <summary>
        /// Its only caller passes n = 8, which swaps the bytes; for example, 0x1234 becomes 0x3412.
        /// </summary>
        private static ushort RotateBitsLeft(ushort x, short n)
        {
            return (ushort)((x << n) | (x >> n));
        }


        public override DataProcessResult Process(byte[] data)
        {
            int length = data.Length;

            // An empty chunk changes no state.
            if (length == 0)
            {
                return DataProcessResult.None;
            }

            if (Response == null)
            {
                // Goes to the buffering path if the chunk is too short to hold a header (3 bytes,
                // or 4 with a leading 0xff), or if earlier bytes are already buffered.
                if (length < (data[0] == 0xff ? 4 : 3) || Buffer != null)
                {
                    if (Buffer == null)
                    {
                        // Keeps a first short fragment only if it starts a frame. A leading 0xff
                        // is dropped here, so later indexing treats the buffer as having no
                        // prefix. Any other fragment is discarded but still reports Part.
                        if (data[0] == 0xff && length > 1 && data[1] == 0x5)
                        {
                            Buffer = new byte[length - 1];
                            Array.Copy(data, 1, Buffer, 0, Buffer.Length);
                        }
                        else if (data[0] == 0x05)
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

                        // Fewer than 3 bytes gathered: keep waiting.
                        if (result.Length < 3)
                        {
                            Buffer = result;
                            return DataProcessResult.Part;
                        }

                        Buffer = null;
                        data = result;
                        length = data.Length;
                    }
                }

                // arg is 1 when the frame starts with 0xff, which shifts every header index by
                // one.
                int arg = data[0] == 0xff ? 1 : 0;

                // A chunk without the start bytes and a nonzero length is discarded. It is
                // reported as Part and nothing is buffered.
                if (data[arg] == 0x05 && data[1 + arg] == 0x64 && data[2 + arg] > 0)
                {
                    // Example: a payload length of 20 needs ceil(20/14) = 2 blocks. The response
                    // is then 20 + 2 + 2*2 = 26 bytes (27 with the 0xff): two start bytes, the
                    // payload, and a checksum for each block.
                    DataBlocksCount = (byte)Math.Ceiling(data[2 + arg] / (double)PayloadMaxLength);
                    ResponseLength = data[2 + arg] + 2 + arg + 2 * DataBlocksCount;
                    Response = new byte[ResponseLength];
                }
                else
                {
                    return DataProcessResult.Part;
                }
            }

            // The chunk that carried the header is copied from its first byte, so Response starts
            // at the frame start.
            if (Response != null)
            {
                if ((length + ReceivedLength) <= ResponseLength)
                {
                    Array.Copy(data, 0, Response, ReceivedLength, data.Length);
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
                    // Bytes beyond the expected length are dropped, and the response is treated as
                    // complete.
                    int arg = ResponseLength - ReceivedLength;
                    Array.Copy(data, 0, Response, ReceivedLength, arg);
                    Check(Response);
                    return DataProcessResult.Full;
                }
            }

            return DataProcessResult.None;
        }

        /// <summary>
        /// Walks the blocks in order. Each block holds up to 14 payload bytes followed by its
        /// checksum, and the last block is cut so its checksum ends the response. Payload bytes are
        /// packed together into Data. The first bad checksum stops the walk and sets Data to null.
        /// </summary>
        private void Check(byte[] data)
        {
            bool crcCheck = true;
            int commandStartIndex = data[0] == 0xff ? 3 : 2;
            int payloadSize = PayloadMaxLength;
            Data = new byte[data.Length - commandStartIndex - DataBlocksCount * 2];

            for (int i = 0; i < DataBlocksCount; i++)
            {
                int blockEndIndex = commandStartIndex + PayloadMaxLength;
                // For 26 bytes: block 0 spans indexes 2 to 15, with its checksum at 16 and 17.
                // Block 1 starts at 18 and runs past the end, so its checksum moves to 24 and its
                // payload shrinks to 6 bytes.
                if (blockEndIndex >= ResponseLength)
                {
                    blockEndIndex = ResponseLength - 2;
                    payloadSize = blockEndIndex - commandStartIndex;
                }

                // Read with BitConverter to match how RequestBuilder writes its checksum.
                ushort crc = BitConverter.ToUInt16(data, blockEndIndex);

                for (int j = 0; j < payloadSize; j++)
                {
                    Data[i * PayloadMaxLength + j] = data[commandStartIndex + j];
                }

                if (crc != Crc(data, commandStartIndex, payloadSize))
                {
                    crcCheck = false;
                    break;
                }

                commandStartIndex += PayloadMaxLength + 2;
            }
            
            if (!crcCheck)
            {
                Data = null;
            }

            CrcCheck = crcCheck;
        }
    }
}

/*
 * Checks the byte framing of the FT3, Modbus RTU and IEC 60870-5-104 requests, and how the FT3 and
 * Modbus parsers rebuild answers that arrive in chunks. It also checks how those two parsers
 * refuse corrupted answers and how 104 frames parse back. Each FT3 and Modbus parser is first
 * given the request with OnRequest and only then fed answer bytes through Process. Process reports
 * Part while a frame is incomplete, Full when it ends, and None for bytes it drops.
 */
using System;
using System.Linq;
using Ied.Protocols;
using Ied.Protocols.Iec101;
using Ied.Protocols.Iec104;
using Xunit;
using Ft3Command = Ied.Protocols.FT3.Command;
using Ft3Parser = Ied.Protocols.FT3.FT3;
using Ft3Request = Ied.Protocols.FT3.RequestBuilder;
using ModbusParser = Ied.Protocols.Modbus.Modbus;
using ModbusRequest = Ied.Protocols.Modbus.RequestBuilder;
using Iec104Request = Ied.Protocols.Iec104.RequestBuilder;

namespace EnipConfigurator.Tests {
	public class ProtocolFramingTests {
		/// <summary>
		/// FT3 answer with L = 16: a 14-byte block and a 2-byte block, each followed by its CRC.
		/// </summary>
		private static readonly byte[] Ft3Answer = Bytes("05 64 10 00 01 15 1C 23 2A 31 38 3F 46 4D 54 5B 4B E9 62 69 A2 10");

		/// <summary>
		/// Takes hex byte tokens separated by single spaces, for example "05 64", and gives { 0x05,
		/// 0x64 }.
		/// </summary>
		private static byte[] Bytes(string hex) {
			return hex.Split(' ').Select(h => Convert.ToByte(h, 16)).ToArray();
		}

		private static Ft3Parser Ft3AfterRequest() {
			var ft3 = new Ft3Parser();
			ft3.OnRequest(new Ft3Request(1, Ft3Command.GetDescription).GetBytes());
			return ft3;
		}

		[Fact]
		public void Ft3RequestIsEighteenBytesWithCrcOverBytes2To15HighByteFirst() {
			// The request is 18 bytes: the lead bytes 05 64, the device address and the command
			// code in the block, then the two CRC bytes.
			Assert.Equal(Bytes("05 64 00 00 01 00 08 00 00 00 00 00 00 00 00 00 CD A4"),
				new Ft3Request(1, Ft3Command.GetDescription).GetBytes());
		}

		[Fact]
		public void Ft3AnswerSplitOverTwoChunksComesBackWhole() {
			var ft3 = Ft3AfterRequest();

			// The first 9 bytes stop inside the 14-byte block, so the parser reports Part and
			// keeps them until the rest arrives.
			Assert.Equal(DataProcessResult.Part, ft3.Process(Ft3Answer.Take(9).ToArray()));
			Assert.Equal(DataProcessResult.Full, ft3.Process(Ft3Answer.Skip(9).ToArray()));

			Assert.True(ft3.CrcCheck);
			// Data keeps the block bytes at indexes 2–15 and 18–19. It drops the lead bytes 05 64
			// and both CRC pairs, at 16–17 and 20–21.
			Assert.Equal(Ft3Answer.Skip(2).Take(14).Concat(Ft3Answer.Skip(18).Take(2)), ft3.Data);
		}

		[Fact]
		public void Ft3AnswerWhoseFirstThreeByteChunkStartsWithTheLeadByteComesBackWhole() {
			var ft3 = Ft3AfterRequest();

			// The first chunk is a stray 0xFF followed by the two lead bytes. The parser has to
			// find the frame start after the stray byte.
			Assert.Equal(DataProcessResult.Part, ft3.Process(new byte[] { 0xFF }.Concat(Ft3Answer.Take(2)).ToArray()));
			Assert.Equal(DataProcessResult.Full, ft3.Process(Ft3Answer.Skip(2).ToArray()));

			Assert.True(ft3.CrcCheck);
		}

		[Fact]
		public void Ft3AnswerWithACorruptedBlockIsRefused() {
			var ft3 = Ft3AfterRequest();
			var answer = (byte[])Ft3Answer.Clone();
			// Index 19 lies in the 2-byte block, so the CRC at 20–21 no longer matches. The frame
			// still ends as Full, but with CrcCheck false and Data null.
			answer[19] ^= 0x01;

			Assert.Equal(DataProcessResult.Full, ft3.Process(answer));

			Assert.False(ft3.CrcCheck);
			Assert.Null(ft3.Data);
		}

		[Fact]
		public void ModbusRequestCarriesTheCrc16LowByteFirst() {
			// The request reads 10 registers from address 0 of device 1 with function 3. The
			// trailing CRC C5 CD is sent low byte first.
			Assert.Equal(Bytes("01 03 00 00 00 0A C5 CD"), new ModbusRequest(1, 3, 0, 10).GetBytes());
		}

		[Fact]
		public void ModbusExceptionReplyIsDroppedAndTheAnswerIsStillTaken() {
			var modbus = new ModbusParser();
			modbus.OnRequest(new ModbusRequest(1, 3, 0, 2).GetBytes());
			var answer = Bytes("01 03 04 00 0A 00 14 DA 3E");

			// 0x83 is function 3 with the exception bit set, here with code 2. The parser drops
			// this reply, returns None and keeps waiting for the real answer.
			Assert.Equal(DataProcessResult.None, modbus.Process(Bytes("01 83 02 C0 F1")));
			Assert.Equal(DataProcessResult.Full, modbus.Process(answer));

			Assert.True(modbus.CrcCheck);
			// Unlike FT3, Modbus Data is the whole answer: address, function, byte count,
			// registers and CRC.
			Assert.Equal(answer, modbus.Data);
		}

		[Fact]
		public void ModbusAnswerWithBadCrcIsRefused() {
			var modbus = new ModbusParser();
			modbus.OnRequest(new ModbusRequest(1, 3, 0, 2).GetBytes());

			// The last register byte is changed from 0x14 to 0x15 while the old CRC DA 3E is kept.
			Assert.Equal(DataProcessResult.Full, modbus.Process(Bytes("01 03 04 00 0A 00 15 DA 3E")));

			Assert.False(modbus.CrcCheck);
			Assert.Null(modbus.Data);
		}

		[Fact]
		public void Iec104IFrameWithItsAsduIsParsedBack() {
			var frame = new Iec104Request(new AcpiFormatI(3, 5),
				new Asdu(7, COT.Activation, SubFunction.WriteInfo, new byte[] { 0x11, 0x22 })).GetBytes();

			// 0x68 starts the frame and 0x0F counts the bytes after it. The send number 3 is
			// shifted left one bit to give 06 00, and the receive number 5 gives 0A 00.
			Assert.Equal(Bytes("68 0F 06 00 0A 00"), frame.Take(6));

			var answer = new AnswerAnalyzer(frame);
			var acpi = Assert.IsType<AcpiFormatI>(answer.Acpi);
			Assert.Equal(3, acpi.SentNumber);
			Assert.Equal(5, acpi.ReceivedNumber);
			Assert.Equal(COT.Activation, answer.Asdu.COT);
			Assert.Equal(SubFunction.WriteInfo, answer.Asdu.SubFunction);
			Assert.Equal(7, answer.Asdu.StationAddress);
			Assert.Equal(new byte[] { 0x11, 0x22 }, answer.Asdu.Data);
		}

		[Fact]
		public void Iec104SequenceNumbersKeepTheLastValue32767() {
			// 32767 is the largest 15-bit sequence number, so the shift into the control field
			// must keep every bit of it.
			var i = new AnswerAnalyzer(new Iec104Request(new AcpiFormatI(32767, 32767),
				new Asdu(7, COT.Activation, SubFunction.ReadInfo)).GetBytes());
			var s = new AnswerAnalyzer(new Iec104Request(new AcpiFormatS(32767)).GetBytes());

			Assert.Equal(32767, Assert.IsType<AcpiFormatI>(i.Acpi).SentNumber);
			Assert.Equal(32767, ((AcpiFormatI)i.Acpi).ReceivedNumber);
			Assert.Equal(32767, Assert.IsType<AcpiFormatS>(s.Acpi).ReceivedNumber);
		}

		[Fact]
		public void Iec104UFramesUseTheStandardControlBytes() {
			// 07 is the STARTDT activation control byte and 0B is its confirmation, with the other
			// three control bytes zero.
			Assert.Equal(Bytes("68 04 07 00 00 00"),
				new Iec104Request(new AcpiFormatU(AcpiFormatUCommand.StartDTActivate)).GetBytes());

			var answer = new AnswerAnalyzer(Bytes("68 04 0B 00 00 00"));

			Assert.Equal(AcpiFormatUCommand.StartDTConfirm, Assert.IsType<AcpiFormatU>(answer.Acpi).Command);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ied;
using Xunit;
using Ft3Parser = Ied.Protocols.FT3.FT3;
using ModbusParser = Ied.Protocols.Modbus.Modbus;

namespace EnipConfigurator.Tests {
	/// <summary>
	/// Device jobs over FT3 and Modbus RTU. Serial ports cannot work here, so each test plays ComGroup's
	/// part: it takes the request from BeforeSend, calls AfterSend and feeds the device's answer to Process.
	/// </summary>
	public class DeviceJobsTests {
		/// <summary>
		/// Answer for <see cref="Exchange"/>: the device echoes the request, as Modbus writes are answered.
		/// </summary>
		internal static readonly byte[] Echo = new byte[0];

		/// <summary>
		/// Modbus 60007-60013: coefficients 1000 and 400, resolution 1000/40 (5 A, 380 V), periodic
		/// transmission off.
		/// </summary>
		internal static readonly ushort[] Settings = { 1000, 400, 1000, 40, 0, 0, 0 };

		/// <summary>
		/// Plays ComGroup.SendRequest for the device's pending request (BeforeSend, write, AfterSend(true)),
		/// then hands the device's answer to Process as Port_DataReceived does; null: the device is silent.
		/// Returns the request sent.
		/// </summary>
		internal static byte[] Exchange(Enip device, byte[] answer) {
			byte[] request = device.BeforeSend();
			device.AfterSend(true);
			if (answer != null)
				device.Process(answer == Echo ? request : answer);
			return request;
		}

		/// <summary>
		/// A device at address 1, 19200 baud. It is left out of the group's list, so ComGroup.Enqueue
		/// ignores it and never opens the port; the test sends in its place.
		/// </summary>
		internal static Enip Device(Protocol protocol) {
			return Enip.Create(new ComGroup(null, "Группа", protocol, "COM1"), "ЭНИП", 19200, 1);
		}

		/// <summary>
		/// FT3 answer from address 1: payload[0] is the payload length, [2] the address; the payload goes
		/// in 14-byte blocks, each followed by its FT3 CRC.
		/// </summary>
		static byte[] Ft3Frame(byte[] payload) {
			payload[0] = (byte)payload.Length;
			payload[2] = 1;
			int blocks = (payload.Length + 13) / 14;
			var frame = new byte[2 + payload.Length + 2 * blocks];
			frame[0] = 0x05;
			frame[1] = 0x64;
			for (int b = 0, at = 2; b < blocks; b++, at += 16) {
				int size = Math.Min(14, payload.Length - 14 * b);
				Array.Copy(payload, 14 * b, frame, at, size);
				BitConverter.GetBytes(Ft3Parser.Crc(frame, at, size)).CopyTo(frame, at + size);
			}
			return frame;
		}

		/// <summary>
		/// FT3 answer whose fields start at payload byte 4.
		/// </summary>
		internal static byte[] Ft3(params byte[] fields) {
			return Ft3Frame(new byte[4].Concat(fields).ToArray());
		}

		/// <summary>
		/// Description of a 0x3390 device: the model, rating 5 (4 wires, 380 V, 5 A), a real-time clock,
		/// the firmware, serial 123456.
		/// </summary>
		internal static byte[] Ft3Description(byte model, byte firmware = 6) {
			return Ft3(0x90, 0x33, model, 0x50, 0x80, firmware, 0x40, 0xE2, 0x01, 0x00);
		}

		/// <summary>
		/// Resolution answer: current 1000, voltage 40.
		/// </summary>
		internal static readonly byte[] Ft3Resolution = Ft3(0xE8, 0x03, 40, 0);

		/// <summary>
		/// FT3 request as address, command and the first parameters.
		/// </summary>
		static byte[] Ft3Request(byte[] request, int parameters) {
			return new[] { request[4] }.Concat(request.Skip(6).Take(1 + parameters)).ToArray();
		}

		/// <summary>
		/// Modbus answer from address 1: function, byte count, the words big-endian, CRC low byte first.
		/// A coil read's two bytes are given as one word.
		/// </summary>
		internal static byte[] ModbusAnswer(byte function, params ushort[] words) {
			var frame = new List<byte> { 1, function, (byte)(2 * words.Length) };
			foreach (ushort w in words)
				frame.AddRange(new[] { (byte)(w >> 8), (byte)w });
			frame.AddRange(BitConverter.GetBytes(ModbusParser.Crc(frame.ToArray())));
			return frame.ToArray();
		}

		/// <summary>
		/// Modbus request as address, function, register, value (or quantity).
		/// </summary>
		internal static int[] Rtu(byte[] request) {
			return new[] { request[0], request[1], request[2] << 8 | request[3], request[4] << 8 | request[5] };
		}

		static Enip ConnectFt3(Enip ft3, byte model) {
			ft3.Connect();
			Assert.Equal(new byte[] { 1, 0x08 }, Ft3Request(Exchange(ft3, Ft3Description(model)), 0));
			Assert.Equal(new byte[] { 1, 0x25 }, Ft3Request(Exchange(ft3, Ft3Resolution), 0));
			return ft3;
		}

		internal static Enip ConnectModbus(Enip modbus) {
			modbus.Connect();
			// 60007 x7, then 60099 (only the Base model answers: its measurement start), then one register there.
			Assert.Equal(new[] { 1, 3, 60007, 7 }, Rtu(Exchange(modbus, ModbusAnswer(3, Settings))));
			Assert.Equal(new[] { 1, 3, 60099, 1 }, Rtu(Exchange(modbus, ModbusAnswer(3, 400))));
			Assert.Equal(new[] { 1, 3, 400, 1 }, Rtu(Exchange(modbus, ModbusAnswer(3, 0))));
			return modbus;
		}

		/// <summary>
		/// Answers the map read: 60098-60099 (starting addresses), then 60100-60351 in three blocks of 84.
		/// </summary>
		static void AnswerMap(Enip modbus, ModbusAddressConfiguration map) {
			ushort[] words = map.GetConfigurationDataArray();
			Assert.Equal(new[] { 1, 3, 60098, 2 }, Rtu(Exchange(modbus, ModbusAnswer(3, words[0], words[1]))));
			for (int i = 2; i < words.Length; i += 84)
				Assert.Equal(new[] { 1, 3, 60098 + i, 84 }, Rtu(Exchange(modbus, ModbusAnswer(3, words.Skip(i).Take(84).ToArray()))));
		}

		/// <summary>
		/// A 146-byte FT3 measurement: f 50000, Ia as given (5000), Ua 5774, Pa -1000, cos 980, active energy 70000,
		/// input 1 and output 1 on, time 2024-05-06 07:08:09.250.
		/// </summary>
		internal static byte[] Ft3Sample(int current = 5000) {
			var p = new byte[146];
			Action<int, long, int> put = (at, value, size) => Array.Copy(BitConverter.GetBytes(value), 0, p, at, size);
			put(28, current, 2);
			put(30, 5774, 2);
			put(32, -1000, 2);
			put(52, 70000, 4);
			put(74, 980, 2);
			put(76, 50000, 2);
			p[78] = 0x01;
			p[79] = 0x04;
			put(86, 250, 2);
			put(88, 1714979289, 4);
			return Ft3Frame(p);
		}

		/// <summary>
		/// The sample above scaled by the base multipliers and the 380 V resolution (voltage x4).
		/// </summary>
		static void AssertSample(MeasurementData m) {
			Assert.Equal(50, (float)m.Frequency.Value, 3);
			Assert.Equal(5, (float)m.PhaseACurrent.Value, 3);
			Assert.Equal(230.96, (float)m.PhaseAVoltage.Value, 2);
			Assert.Equal(-400, (float)m.PhaseAActivePower.Value, 2);
			Assert.Equal(0.98, (float)m.PowerFactor.Value, 3);
			Assert.Equal(28000, (float)m.ActiveEnergyConsumed.Value, 1);
			Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9, 250), m.TimeStamp.Value);
			Assert.Equal(new object[] { true, false, true, false }, new[] { m.Discretes[0].Value, m.Discretes[1].Value, m.Discretes[5].Value, m.Discretes[6].Value });
		}

		[Fact]
		public void ConnectReadsTheDescription() {
			var events = new List<string>();
			Enip ft3 = Device(Protocol.FT3);
			ft3.Connected += (s, e) => events.Add("FT3");
			ConnectFt3(ft3, 1);
			Assert.True(ft3.IsConnected);
			Assert.Equal("ЭНИП-2-45/380", ft3.ModelName);
			Assert.Equal(123456u, ft3.Description.SerialNumber);
			Assert.True(ft3.Description.RealTimeClock);
			Assert.True(ft3.ExtraSettingsEnabled);

			// Firmware before 4 has no resolution read: the rating code gives the rated values.
			Enip old = Device(Protocol.FT3);
			old.Connected += (s, e) => events.Add("FT3 3");
			old.Connect();
			Exchange(old, Ft3Description(0, 3));
			Assert.Equal("ЭНИП-2-45/380", old.ModelName);
			Assert.False(old.ExtraSettingsEnabled);

			// An unknown hardware id fails the connection.
			Enip stranger = Device(Protocol.FT3);
			stranger.ConnectionFailed += (s, e) => events.Add("чужой");
			stranger.Connect();
			Exchange(stranger, Ft3(0x34, 0x12));

			Enip modbus = Device(Protocol.Modbus);
			modbus.Connected += (s, e) => events.Add("Modbus");
			ConnectModbus(modbus);
			Assert.True(modbus.IsConnected);
			Assert.Equal("ЭНИП-2-x5/380", modbus.ModelName);
			Assert.Equal(new[] { "FT3", "FT3 3", "чужой", "Modbus" }, events);
		}

		[Fact]
		public void VoltageResolution20IsA220VoltModule() {
			Enip modbus = Device(Protocol.Modbus);
			modbus.Connect();
			Exchange(modbus, ModbusAnswer(3, 1000, 100, 1000, 20, 0, 0, 0));
			Exchange(modbus, ModbusAnswer(3, 400));
			Exchange(modbus, ModbusAnswer(3, 0));
			Assert.Equal("ЭНИП-2-x5/220", modbus.ModelName);
		}

		[Fact]
		public void PolledMeasurementsAreDecodedAndScaled() {
			// FT3: description, resolution, option 0 (the Base model stops there), then 0x07 with FF AC last.
			Enip ft3 = Device(Protocol.FT3);
			int samples = 0;
			ft3.MeasurementDataReceived += (s, e) => samples++;
			ft3.StartDataDemand(10);
			Exchange(ft3, Ft3Description(0));
			Exchange(ft3, Ft3Resolution);
			Assert.Equal(new byte[] { 1, 0x23, 0, 0 }, Ft3Request(Exchange(ft3, Ft3(0, 0, 0)), 2));
			Assert.Equal(new byte[] { 1, 0x07, 0, 0, 0xFF, 0xAC }, Ft3Request(Exchange(ft3, Ft3Sample()), 4));
			AssertSample(ft3.MeasurementData);
			Assert.Equal(new byte[] { 1, 0x07 }, Ft3Request(ft3.BeforeSend(), 0));
			ft3.Disconnect();

			// Modbus: settings and the Base default map, then coils and the window of slow values from 304.
			Enip modbus = Device(Protocol.Modbus);
			modbus.MeasurementDataReceived += (s, e) => samples++;
			modbus.StartDataDemand(10);
			Exchange(modbus, ModbusAnswer(3, Settings));
			AnswerMap(modbus, ModbusAddressConfiguration.BaseModelDefault);
			// Output 1 is the map's first discrete, input 1 its ninth.
			Assert.Equal(new[] { 1, 1, 16, 16 }, Rtu(Exchange(modbus, ModbusAnswer(1, 0x0101))));
			var window = new ushort[72];
			window[0] = 50000;
			window[1] = 5000;
			window[4] = 5774;
			window[10] = unchecked((ushort)-1000);
			window[28] = 980;
			window[50] = 0x1170;
			window[51] = 0x0001;
			window[66] = 0x81D9;
			window[67] = 0x6638;
			window[68] = 250;
			Assert.Equal(new[] { 1, 3, 304, 72 }, Rtu(Exchange(modbus, ModbusAnswer(3, window))));
			AssertSample(modbus.MeasurementData);
			Assert.Equal(new[] { 1, 1, 16, 16 }, Rtu(modbus.BeforeSend()));
			modbus.Disconnect();
			Assert.Equal(2, samples);
		}

		[Fact]
		public void Ft3PollingGoesOnWithEarlyFirmwareAndANineMeasurementWindow() {
			// Firmware 3 has no resolution read: the options are read at once, then the poll follows.
			Enip ft3 = Device(Protocol.FT3);
			ft3.StartDataDemand(10);
			Exchange(ft3, Ft3Description(0, 3));
			Assert.Equal(new byte[] { 1, 0x23, 0, 0 }, Ft3Request(Exchange(ft3, Ft3(0, 0, 0)), 2));
			Assert.Equal(new byte[] { 1, 0x07 }, Ft3Request(ft3.BeforeSend(), 0));
			ft3.Disconnect();

			// A window of 9 measurements never holds the 10 that an average takes.
			ft3 = Device(Protocol.FT3);
			int samples = 0;
			ft3.MeasurementDataReceived += (s, e) => samples++;
			ft3.StartDataDemand(9);
			Exchange(ft3, Ft3Description(0));
			Exchange(ft3, Ft3Resolution);
			Exchange(ft3, Ft3(0, 0, 0));
			for (int i = 0; i < 12; i++)
				Exchange(ft3, Ft3Sample());
			ft3.Disconnect();
			Assert.Equal(12, samples);
		}

		[Fact]
		public void PollingWithAPartialMapDecodesItsLastQuantity() {
			// The early-firmware map has 30 slow values and 4 energy counters before the fast values: the
			// window must hold all of them (plus one register, as for a full map).
			Enip modbus = Device(Protocol.Modbus);
			modbus.StartDataDemand(10);
			Exchange(modbus, ModbusAnswer(3, Settings));
			AnswerMap(modbus, ModbusAddressConfiguration.BaseModelOld);
			Exchange(modbus, ModbusAnswer(1, 0));
			var window = new ushort[39];
			window[36] = 0x1170;
			window[37] = 0x0001;
			Assert.Equal(new[] { 1, 3, 304, 39 }, Rtu(Exchange(modbus, ModbusAnswer(3, window))));
			Assert.Equal(28000, (float)modbus.MeasurementData.ReactiveEnergyCapacitive.Value, 1);
			modbus.Disconnect();
		}

		[Fact]
		public void FloatValuesOfTheExtendedModelAreReadUnscaled() {
			// A device that leaves the map unanswered twice is the Extended model; with float values on,
			// its poll reads 122 registers from 358, floats low word first, taken as they are.
			Enip modbus = Device(Protocol.Modbus);
			modbus.FloatValues = true;
			modbus.StartDataDemand(10);
			Exchange(modbus, ModbusAnswer(3, Settings));
			Assert.Equal(new[] { 1, 3, 60098, 2 }, Rtu(Exchange(modbus, null)));
			Thread.Sleep(400);
			Exchange(modbus, null);
			Assert.True(SpinWait.SpinUntil(() => modbus.BeforeSend()[1] == 1, 3000));
			Assert.Equal(new[] { 1, 1, 16, 16 }, Rtu(Exchange(modbus, ModbusAnswer(1, 0))));
			var floats = new ushort[122];
			Action<int, float> put = (at, value) => {
				uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
				floats[2 * at] = (ushort)bits;
				floats[2 * at + 1] = (ushort)(bits >> 16);
			};
			put(0, 50.01f);
			put(1, 4.5f);
			put(4, 230.5f);
			Assert.Equal(new[] { 1, 3, 358, 122 }, Rtu(Exchange(modbus, ModbusAnswer(3, floats))));
			MeasurementData m = modbus.MeasurementData;
			Assert.Equal(new object[] { 50.01f, 4.5f, 230.5f }, new[] { m.Frequency.Value, m.PhaseACurrent.Value, m.PhaseAVoltage.Value });
			modbus.Disconnect();
		}

		[Fact]
		public void AddressIsWrittenAndTheDeviceReconnectsThere() {
			// FT3: allow write twice, then 0x02 [old, 0, new] to the old address; none is answered.
			Enip ft3 = Device(Protocol.FT3);
			ft3.SetAddress(5);
			Assert.Equal(new byte[] { 1, 0x01, 0xA5 }, Ft3Request(Exchange(ft3, null), 1));
			Assert.Equal(new byte[] { 1, 0x01, 0xA5 }, Ft3Request(Exchange(ft3, null), 1));
			Assert.Equal(new byte[] { 1, 0x02, 1, 0, 5 }, Ft3Request(Exchange(ft3, null), 3));
			Assert.Equal(new byte[] { 5, 0x08 }, Ft3Request(ft3.BeforeSend(), 0));
			Assert.Equal(5, ft3.Address);

			// Modbus: 60001 = new, then the restart 60006 = 0x55AA; it goes unanswered, and after the
			// timeout the device reconnects at the new address.
			Enip modbus = Device(Protocol.Modbus);
			modbus.SetAddress(7);
			Assert.Equal(new[] { 1, 6, 60001, 7 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 6, 60006, 0x55AA }, Rtu(Exchange(modbus, null)));
			Assert.True(SpinWait.SpinUntil(() => modbus.BeforeSend()[0] == 7, 3000));
			Assert.Equal(new[] { 7, 3, 60007, 7 }, Rtu(modbus.BeforeSend()));
			Assert.Equal(7, modbus.Address);
		}

		[Fact]
		public void BaudRateIsWrittenAndTheDeviceReconnectsAtIt() {
			// FT3: allow write twice, then 0x15 [log2(38400 / rate)].
			Enip ft3 = Device(Protocol.FT3);
			ft3.SetBaudRate(9600);
			Exchange(ft3, null);
			Exchange(ft3, null);
			Assert.Equal(new byte[] { 1, 0x15, 2 }, Ft3Request(Exchange(ft3, null), 1));
			Assert.Equal(new byte[] { 1, 0x08 }, Ft3Request(ft3.BeforeSend(), 0));
			Assert.Equal(9600, ft3.BaudRate);

			// Modbus: 60000 = code, then the unanswered restart.
			Enip modbus = Device(Protocol.Modbus);
			modbus.SetBaudRate(9600);
			Assert.Equal(new[] { 1, 6, 60000, 2 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 6, 60006, 0x55AA }, Rtu(Exchange(modbus, null)));
			Assert.True(SpinWait.SpinUntil(() => modbus.BeforeSend()[1] == 3, 3000));
			Assert.Equal(9600, modbus.BaudRate);
		}

		[Fact]
		public void ProtocolToggleIsReported() {
			// FT3: 0x22 [00 02 01], then a description read that must go unanswered.
			Enip ft3 = Device(Protocol.FT3);
			var changed = new ManualResetEventSlim();
			ft3.ProtocolChanged += (s, e) => changed.Set();
			ft3.ToggleProtocol();
			Assert.Equal(new byte[] { 1, 0x22, 0, 2, 1 }, Ft3Request(Exchange(ft3, null), 3));
			Assert.Equal(new byte[] { 1, 0x08 }, Ft3Request(Exchange(ft3, null), 0));
			Assert.True(changed.Wait(3000));

			Enip modbus = Device(Protocol.Modbus);
			bool toggled = false;
			modbus.ProtocolChanged += (s, e) => toggled = true;
			modbus.ToggleProtocol();
			Assert.Equal(new[] { 1, 6, 60002, 0 }, Rtu(Exchange(modbus, Echo)));
			Assert.True(toggled);
		}

		[Fact]
		public void CoefficientsAreReadAndWrittenScaledForTheRating() {
			// A 380 V device keeps its voltage coefficient four times larger than the one shown.
			var events = new List<string>();
			Enip ft3 = ConnectFt3(Device(Protocol.FT3), 1);
			ft3.CoefficientsReceived += (s, e) => events.Add("FT3 прочитаны");
			ft3.CoefficientsWritten += (s, e) => events.Add("FT3 записаны");
			ft3.ReadCoefficients();
			Assert.Equal(new byte[] { 1, 0x24 }, Ft3Request(Exchange(ft3, Ft3(0xE8, 0x03, 0x90, 0x01)), 0));
			Assert.Equal(new[] { 1000, 100 }, new int[] { ft3.Description.CurrentCoefficient, ft3.Description.VoltageCoefficient });
			ft3.WriteCoefficients(2000, 100);
			Assert.Equal(new byte[] { 1, 0x24, 1, 0xD0, 0x07, 0x90, 0x01 }, Ft3Request(Exchange(ft3, Ft3()), 5));

			Enip modbus = ConnectModbus(Device(Protocol.Modbus));
			modbus.CoefficientsReceived += (s, e) => events.Add("Modbus прочитаны");
			modbus.CoefficientsWritten += (s, e) => events.Add("Modbus записаны");
			modbus.ReadCoefficients();
			Assert.Equal(new[] { 1, 3, 60007, 7 }, Rtu(Exchange(modbus, ModbusAnswer(3, Settings))));
			Assert.Equal(new[] { 1000, 100 }, new int[] { modbus.Description.CurrentCoefficient, modbus.Description.VoltageCoefficient });
			modbus.WriteCoefficients(2000, 100);
			Assert.Equal(new[] { 1, 6, 60007, 2000 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 6, 60008, 400 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { "FT3 прочитаны", "FT3 записаны", "Modbus прочитаны", "Modbus записаны" }, events);
		}

		[Fact]
		public void DiscreteControlIsSentBeforeTheNextPoll() {
			// FT3: numbers 1, 2, 4, 5 take slots C1-C4: state bit and delay, then 9C 39; the poll follows.
			Enip ft3 = Device(Protocol.FT3);
			ft3.SetDiscrete(5, 3);
			ft3.StartDataDemand(10);
			Exchange(ft3, Ft3Description(0));
			Exchange(ft3, Ft3Resolution);
			Exchange(ft3, Ft3(0, 0, 0));
			Assert.Equal(new byte[] { 1, 0x05, 0x08, 0, 0, 0, 3, 0x9C, 0x39 }, Ft3Request(Exchange(ft3, null), 7));
			Assert.Equal(new byte[] { 1, 0x07 }, Ft3Request(ft3.BeforeSend(), 0));
			ft3.Disconnect();

			// Modbus: coil at the discretes start plus the place of input 1 in the map (ninth), then coils are read.
			Enip modbus = Device(Protocol.Modbus);
			modbus.SetDiscrete(1, 1);
			modbus.StartDataDemand(10);
			Exchange(modbus, ModbusAnswer(3, Settings));
			AnswerMap(modbus, ModbusAddressConfiguration.BaseModelDefault);
			Assert.Equal(new[] { 1, 5, 16 + 8, 0xFF00 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 1, 16, 16 }, Rtu(modbus.BeforeSend()));
			modbus.Disconnect();
		}

		[Fact]
		public void DateAndTimeAreWrittenAndReadOverFt3() {
			Enip ft3 = Device(Protocol.FT3);
			var events = new List<string>();
			ft3.DateTimeWritten += (s, e) => events.Add("записано");
			ft3.DateTimeReceived += (s, e) => events.Add("прочитано");
			ft3.SetDateTime(new DateTime(2024, 5, 6, 7, 8, 9));
			// BeforeSend waits for a second boundary and builds 0x1A [Unix time]; nothing answers.
			Assert.Equal(new byte[] { 1, 0x1A, 0xD9, 0x81, 0x38, 0x66 }, Ft3Request(Exchange(ft3, null), 4));
			ft3.ReadDateTime();
			Assert.Equal(new byte[] { 1, 0x07 }, Ft3Request(Exchange(ft3, Ft3Sample()), 0));
			Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9, 250), ft3.MeasurementData.TimeStamp.Value);
			Assert.Equal(new[] { "записано", "прочитано" }, events);
		}

		[Fact]
		public void EnergyCountersResetIsSentWithoutWaitingForAnAnswer() {
			Enip ft3 = Device(Protocol.FT3);
			ft3.ResetEnergyCounters();
			Assert.Equal(new byte[] { 1, 0x13, 1, 1, 1, 1 }, Ft3Request(Exchange(ft3, null), 4));
		}

		[Fact]
		public void Ft3SpecialsAreReadAndWrittenInTurn() {
			// With a clock and firmware above 5 the options are 0, 1, 3 and 4.
			Enip ft3 = ConnectFt3(Device(Protocol.FT3), 1);
			var events = new List<string>();
			ft3.FT3SpecialsReceived += (s, e) => events.Add("прочитаны");
			ft3.FT3SpecialsWritten += (s, e) => events.Add("записаны");
			byte[] indexes = { 0, 1, 3, 4 };
			byte[] values = { 1, 30, 2, 1 };
			ft3.ReadFT3Specials();
			for (int i = 0; i < 4; i++)
				Assert.Equal(new byte[] { 1, 0x23, 0, indexes[i] }, Ft3Request(Exchange(ft3, Ft3(0, indexes[i], values[i])), 2));
			FT3Specials read = ft3.FT3Specials;
			Assert.Equal(new object[] { MeasurementMaskOrder.MaskFirst, (byte)30, SynchronizationPort.Port2, DiscreteInput2Activation.Enabled },
				new object[] { read.MeasurementMaskOrder, read.FixationPeriod, read.SynchronizationPort, read.DiscreteInput2Activation });

			ft3.WriteFT3Specials(new FT3Specials { FixationPeriod = 15, SynchronizationPort = SynchronizationPort.Port1 });
			values = new byte[] { 0, 15, 1, 0 };
			for (int i = 0; i < 4; i++)
				Assert.Equal(new byte[] { 1, 0x22, 0, indexes[i], values[i] }, Ft3Request(Exchange(ft3, null), 3));
			Assert.Equal(new[] { "прочитаны", "записаны" }, events);
		}

		[Fact]
		public void Port2ProtocolIsReadAndWritten() {
			Enip ft3 = Device(Protocol.FT3);
			var events = new List<string>();
			ft3.Port2ProtocolReceived += (s, e) => events.Add("прочитан " + ft3.Port2Protocol);
			ft3.Port2ProtocolWritten += (s, e) => events.Add("записан " + ft3.Port2Protocol);
			ft3.ReadPort2Protocol();
			Assert.Equal(new byte[] { 1, 0x23, 2, 2 }, Ft3Request(Exchange(ft3, Ft3(0, 2, 1)), 2));
			ft3.WritePort2Protocol(Port2Protocol.Enmv);
			Assert.Equal(new byte[] { 1, 0x22, 2, 2, 2 }, Ft3Request(Exchange(ft3, null), 3));
			Assert.Equal(new[] { "прочитан Modbus", "записан Enmv" }, events);
		}

		[Fact]
		public void ModbusMapAndPeriodicSettingsAreReadAndWritten() {
			Enip modbus = Device(Protocol.Modbus);
			var events = new List<string>();
			modbus.ModbusAddressConfigurationReceived += (s, e) => events.Add("карта прочитана");
			modbus.ModbusAddressConfigurationWritten += (s, e) => events.Add("карта записана");
			modbus.PeriodicalModbusSettingsReceived += (s, e) => events.Add("цикл прочитан");
			modbus.PeriodicalModbusSettingsWritten += (s, e) => events.Add("цикл записан");
			ModbusAddressConfiguration map = ModbusAddressConfiguration.BaseModelOld.Clone();
			map.DiscretesStartingAddress = 100;
			map.MeasurementsStartingAddress = 500;

			modbus.ReadModbusAddressConfiguration();
			AnswerMap(modbus, map);
			ModbusAddressConfiguration read = modbus.ModbusAddressConfiguration;
			Assert.Equal(map.GetConfigurationDataArray(), read.GetConfigurationDataArray());
			modbus.ReadPeriodicalModbusSettings();
			Assert.Equal(new[] { 1, 3, 60007, 7 }, Rtu(Exchange(modbus, ModbusAnswer(3, 1000, 400, 1000, 40, 10, 500, 5))));
			Assert.Equal(new object[] { true, (ushort)500, (ushort)509, (ushort)5 },
				new object[] { read.Periodical.Enabled, read.Periodical.StartingAddress, read.Periodical.EndingAddress, read.Periodical.Interval });

			// The map goes word by word from 60098, each write echoed before the next.
			modbus.WriteModbusAddressConfiguration(map);
			var words = new List<int>();
			while (!events.Contains("карта записана") && words.Count < 300) {
				int[] sent = Rtu(Exchange(modbus, Echo));
				Assert.Equal(new[] { 1, 6, 60098 + words.Count }, sent.Take(3));
				words.Add(sent[3]);
			}
			Assert.Equal(map.GetConfigurationDataArray().Select(w => (int)w), words);

			modbus.WritePeriodicalModbusSettings(new PeriodicalModbusSettings { Enabled = true, StartingAddress = 500, Count = 10, Interval = 5 });
			Assert.Equal(new[] { 1, 6, 60011, 10 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 6, 60012, 500 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { 1, 6, 60013, 5 }, Rtu(Exchange(modbus, Echo)));
			Assert.Equal(new[] { "карта прочитана", "цикл прочитан", "карта записана", "цикл записан" }, events);
		}
	}
}

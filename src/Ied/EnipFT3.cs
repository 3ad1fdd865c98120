/*
 * Drives one device through a request/response exchange kept as a state machine. Each public
 * action stores what it sent in sentRequest and then sends. The next step is chosen from that tag
 * by Analyze when a reply arrives, by AfterSend when a send finishes, or by OnResponseTimerElapsed
 * on a timeout. Connecting reads the description, then, depending on the software version, the
 * resolution and the option registers, before reporting connected or fetching measurements. Baud
 * rate and address changes send two write-enable requests, then the new value, then reconnect. A
 * 146-byte measurement reply is unpacked into a MeasurementData by fixed byte offsets.
 */
using System;
using System.Collections.Generic;
using SolvoZa;
using Ied.Protocols;
using Ied.Protocols.FT3;

namespace Ied
{
	[Serializable]
   public sealed class EnipFT3 : Enip
   {
      /// <summary>
      /// Set by StartDataDemand so that the next GetData first refreshes the description and option
      /// registers. It is cleared once the option read sequence finishes.
      /// </summary>
      private Boolean ft3SpecialsUnknown;
      /// <summary>
      /// Read from offset 4 of the description reply. It decides whether Description is restored
      /// and whether temperature is read from measurement replies.
      /// </summary>
      private UInt16 hardwareId;
      /// <summary>
      /// Option register currently being read or written. It steps through 0, 1, 3 and 4, never
      /// stops at 2 because both increment paths jump over it, and returns to 0 when a sequence
      /// ends.
      /// </summary>
      private Int32 ft3SpecialsIndex;
      /// <summary>
      /// Unix time for the next SetDateTime request. 0 means the PC clock is read at the moment of
      /// sending.
      /// </summary>
      private UInt32 newDateTime;
      /// <summary>
      /// Tag of the request in flight. Analyze, AfterSend and OnResponseTimerElapsed all switch on
      /// it, so every sender sets it before calling Send.
      /// </summary>
      private RequestType sentRequest;

      /// <summary>
      /// Reports integer values whatever is assigned; the setter discards its value.
      /// </summary>
      public override Boolean FloatValues
      {
         get { return false; }
         set { }
      }

      public EnipFT3(ComGroup parent, string name, Int32 baudRate, Byte address)
      {
         DataProcessor = new global::Ied.Protocols.FT3.FT3();
         Parent = parent;
         Name = name;
         BaudRate = baudRate;
         Address = address;
         FT3Specials = new FT3Specials();
      }

      /// <summary>
      /// Clears Description and requests it again. OnDescriptionDataReceived then chooses between a
      /// resolution read, an option read, connected and failed.
      /// </summary>
      public override void Connect()
      {
         IsConnected = false;
			IsConnecting = true;
         Description.Reset();
         sentRequest = RequestType.ReadDescriptionData;
         Send(new RequestBuilder(Address, Command.GetDescription));
      }

		public override void ConnectFast()
		{
			this.Connect();
		}

		/// <summary>
		/// Makes the next GetData reread the description and option registers first. The
		/// measurement request layout depends on MeasurementMaskOrder.
		/// </summary>
		public override void StartDataDemand(Int32 capacity)
		{
		   ft3SpecialsUnknown = true;
         base.StartDataDemand(capacity);
		}

		public override void Disconnect()
      {
         // Clearing the tag makes a late reply match no case in Analyze.
         MeasurementsRequested = false;
         sentRequest = RequestType.None;
         base.Disconnect();
      }

      public override void ToggleProtocol()
      {
         // The reply is not parsed. AfterSend follows with a description request tagged
         // CheckProtocol, and a timeout on that request is reported through OnProtocolChanged.
         sentRequest = RequestType.ChangeProtocol;
         Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new Byte[] { 0x00, 0x02, 0x01 }));
      }

      public override void SetBaudRate(Int32 baudRate)
      {
         // Starts a chain driven by AfterSend: two write-enable requests, then SetBaudRate, then
         // BaudRate is updated and the link reconnects.
         NewBaudRate = baudRate;
         sentRequest = RequestType.AllowBaudRateChange;
         AllowWrite();
      }

      public override void SetAddress(Byte address)
      {
         // Same chain as SetBaudRate, ending with SetAddress, then Address is updated and the link
         // reconnects.
         NewAddress = address;
         sentRequest = RequestType.AllowAddressChange;
         AllowWrite();
      }

      public override void ReadCoefficients()
      {
         sentRequest = RequestType.ReadCoefficients;
         Send(new RequestBuilder(Address, Command.GetOrSetCoefficients));
      }

      public override void WriteCoefficients(UInt16 currentCoefficient, UInt16 voltageCoefficient)
      {
         // Byte 0 is 0x01 and bytes 1–2 and 3–4 take the two values in host byte order.
         Byte[] command = { 0x01, 0x00, 0x00, 0x00, 0x00 };
         // The current coefficient is divided by 5 when RatedCurrent is 1, and the voltage
         // coefficient is multiplied by 4 when RatedVoltage is 380. For example, 1000 and 500 are
         // sent as 200 and 2000.
         Int32 currentK = Description.RatedCurrent == 1 ? 5 : 1;
         Int32 voltageK = Description.RatedVoltage == 380 ? 4 : 1;
         // Math.Max keeps each sent value at least 1, so a current coefficient of 3 with divisor 5
         // (3/5 = 0) is sent as 1.
         BitConverter.GetBytes((UInt16)Math.Max(currentCoefficient / currentK, 1)).CopyTo(command, 1);
         BitConverter.GetBytes((UInt16)Math.Max(voltageCoefficient * voltageK, 1)).CopyTo(command, 3);
         sentRequest = RequestType.WriteCoefficients;
         Send(new RequestBuilder(Address, Command.GetOrSetCoefficients, command));
      }

      public override void ReadFT3Specials()
      {
         // Reads one option register per request, starting at index 0. OnFT3SpecialsDataReceived
         // advances the index and ends the sequence.
         ft3SpecialsIndex = 0;
         _getFT3Specials();
      }

      public override void WriteFT3Specials(FT3Specials ft3Specials)
      {
         // Copies the four option values into this instance's FT3Specials, then writes them one
         // per request. AfterSend advances through the indexes.
         FT3Specials.MeasurementMaskOrder = ft3Specials.MeasurementMaskOrder;
         FT3Specials.FixationPeriod = ft3Specials.FixationPeriod;
         FT3Specials.SynchronizationPort = ft3Specials.SynchronizationPort;
         FT3Specials.DiscreteInput2Activation = ft3Specials.DiscreteInput2Activation;
         ft3SpecialsIndex = 0;
         _setFT3Specials();
      }

      public override void ReadPort2Protocol()
      {
         const Byte index = 0x02;
         sentRequest = RequestType.ReadPort2Protocol;
         // Payload is the option index 2 given twice, the same form as a single-register option
         // read.
         Send(new RequestBuilder(Address, Command.ReadEnipSpecialOptions, new Byte[] { index, index }));
      }

      public override void WritePort2Protocol(Port2Protocol value)
      {
         const Byte index = 0x02;
         sentRequest = RequestType.WritePort2Protocol;
         Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new Byte[] { index, index, (Byte)value }));
			// Port2Protocol is updated as soon as the write is sent, before any completion is
			// reported through OnPort2ProtocolWritten.
			Port2Protocol = value;
      }

      public override void ReadDateTime()
      {
         // Date and time arrive inside the measurement reply, and OnMeasurementDataReceived raises
         // OnDateTimeReceived.
         GetData();
      }

      public override void SetDateTime(DateTime dateTime)
      {
         newDateTime = EsDateTime.ToUnix(dateTime);
         sentRequest = RequestType.WriteDateTime;
         // The payload is empty here. BeforeSend builds the actual SetDateTime request near a
         // second boundary.
         Send(new Byte[0]);
      }

      public override void SyncDateTime()
      {
         // 0 makes _waitForSecondChange take the PC clock right after its wait.
         newDateTime = 0;
         sentRequest = RequestType.WriteDateTime;
         Send(new Byte[0]);
      }

      public override void ResetEnergyCounters()
      {
         sentRequest = RequestType.ResetEnergyCounters;
         Send(new RequestBuilder(Address, Command.ResetEnergyCounters, new Byte[] { 0x01, 0x01, 0x01, 0x01 }));
      }

      internal override Byte[] BeforeSend()
      {
         // Only date writes are rebuilt here. The busy wait blocks the sending thread for up to
         // about a second.
         if (sentRequest == RequestType.WriteDateTime)
            _waitForSecondChange(newDateTime);
         return base.BeforeSend();
      }

      internal override void AfterSend(Boolean receiveStarted)
      {
         // Runs after each send. Write steps whose replies need no parsing continue their chains
         // here, and everything else goes to the base handling.
         switch (sentRequest)
         {
            case RequestType.WriteDiscreteCoils:
               // A discrete output command is followed immediately by a measurement read.
               GetData();
               break;

            case RequestType.AllowBaudRateChange:
               sentRequest = RequestType.AllowBaudRateChangeRepeated;
               AllowWrite();
               break;

            case RequestType.AllowBaudRateChangeRepeated:
               // Encodes the rate as log2(38400 / rate) using integer division. For example, 9600
               // gives 38400/9600 = 4, so 2 is sent; 19200 gives 1; 38400 or a non-positive rate
               // gives 0.
               Byte baudRates = (Byte)Math.Log(38400 / (NewBaudRate > 0 ? NewBaudRate : 38400), 2);
               sentRequest = RequestType.WriteBaudRate;
               Send(new RequestBuilder(Address, Command.SetBaudRate, new[] { baudRates }));
               break;

            case RequestType.WriteBaudRate:
               BaudRate = NewBaudRate;
               // Short pause before reconnecting with the new rate.
               WaitHandle.WaitOne(100);
               Connect();
               break;

            case RequestType.AllowAddressChange:
               sentRequest = RequestType.AllowAddressChangeRepeated;
               AllowWrite();
               break;

            case RequestType.AllowAddressChangeRepeated:
               sentRequest = RequestType.WriteAddress;
               Send(new RequestBuilder(Address, Command.SetAddress, new Byte[] { Address, 0x00, NewAddress }));
               break;

            case RequestType.WriteAddress:
               Address = NewAddress;
               // Short pause before reconnecting at the new address.
               WaitHandle.WaitOne(100);
               Connect();
               break;

            case RequestType.WriteFT3Specials:
               // Moves to the next option register, jumping from 1 straight to 3.
               ft3SpecialsIndex++;
               if (ft3SpecialsIndex == 2) ft3SpecialsIndex = 3;
               WaitHandle.WaitOne(50);
               // Ends the write sequence after index 0 when there is no real-time clock, and after
               // 4 for software above version 5. For version 5 or lower, it ends after 3 when
               // synchronization is available and after 1 when it is not. Example: version 5 with
               // synchronization writes 0, 1 and 3.
               if (!Description.RealTimeClock || (ft3SpecialsIndex > 4 && Description.SoftVersion > 5) ||
                   Description.SoftVersion <= 5 && ((ft3SpecialsIndex > 3 && Description.SynchronizationAvailable) || (ft3SpecialsIndex > 1 && !Description.SynchronizationAvailable)))
               {
                  ft3SpecialsIndex = 0;
                  OnFT3SpecialsWritten();
               }
               else
                  _setFT3Specials();
               break;

            case RequestType.WriteDateTime:
               OnDateTimeWritten();
               break;

            case RequestType.WritePort2Protocol:
               OnPort2ProtocolWritten();
               break;

            case RequestType.ChangeProtocol:
               sentRequest = RequestType.CheckProtocol;
               // Queues the description check and still lets the base class start receiving.
               Send(new RequestBuilder(Address, Command.GetDescription));
               base.AfterSend(receiveStarted);
               break;

            case RequestType.ResetEnergyCounters:
               // Clears the tag and sends no follow-up request.
               sentRequest = RequestType.None;
               break;

            default:
               base.AfterSend(receiveStarted);
               break;
         }
      }

      /// <summary>
      /// While the options are unknown, a measurement request first runs description → resolution →
      /// option read. MeasurementsRequested makes the end of that chain call GetData again.
      /// </summary>
      protected override void GetData()
      {
         if (ft3SpecialsUnknown)
         {
            MeasurementsRequested = true;
            sentRequest = RequestType.ReadDescriptionData;
            Send(new RequestBuilder(Address, Command.GetDescription));
            return;
         }
         Byte[] command = new Byte[4];
         // A MeasurementMaskOrder value of 0 puts the two mask bytes at positions 2–3 of the
         // payload; any other value puts them at 0–1.
         Int32 index = (Byte)FT3Specials.MeasurementMaskOrder == 0 ? 2 : 0;
         command[index] = 0xFF;
         command[index + 1] = 0xAC;
         sentRequest = RequestType.ReadMeasurementData;
         Send(new RequestBuilder(Address, Command.GetData, command));
      }

      protected override void OnResponseTimerElapsed()
      {
         switch (sentRequest)
         {
            case RequestType.ReadDescriptionData:
               // Description requests give up after the second missed reply and report a failed
               // connection.
               if (++Failures >= 2)
               {
                  Failures = 0;
                  sentRequest = RequestType.None;
                  IsConnecting = false;
                  IsConnected = false;
                  OnConnectionFailed();
               }
               else
                  Send(Request);
               break;

            case RequestType.CheckProtocol:
               // A missing reply to the check after ToggleProtocol is reported as a protocol
               // change, not as a failure.
               Failures = 0;
               sentRequest = RequestType.None;
               OnProtocolChanged();
               break;

            default:
               // Other requests are resent after each of the first four misses. On the fifth, the
               // data demand stops and the link reconnects from scratch. Failures is updated under
               // SyncRoot.
               lock (SyncRoot)
                  if (++Failures >= 5)
                  {
                     Failures = 0;
                     DataDemandInProgress = false;
                     Connect();
                  }
                  else
                     Send(Request);
               break;
         }
      }

      protected override void Analyze(Byte[] data)
      {
         // Byte 2 of a reply must be this device's address; otherwise the last request is resent
         // unchanged. Tags without a case below are ignored.
         if (Address != data[2])
         {
            Send(Request);
            return;
         }
         // Any reply from the right address resets the retry count used by the timeout handler.
         Failures = 0;
         switch (sentRequest)
         {
            case RequestType.ReadDescriptionData:
               OnDescriptionDataReceived(data);
               break;

            case RequestType.ReadResolution:
               OnResolutionReceived(data);
               break;

            case RequestType.ReadCoefficients:
               OnCoefficientsReceived(data);
               break;

            case RequestType.WriteCoefficients:
               OnCoefficientsWritten();
               break;

            case RequestType.ReadMeasurementData:
               // Only a reply of exactly 146 bytes is parsed. Any other length counts as a missed
               // reply and goes through the timeout path with its retry limit.
               if (data.Length == 146)
                  OnMeasurementDataReceived(data);
               else
                  OnResponseTimerElapsed();
               break;

            case RequestType.ReadFT3Specials:
               OnFT3SpecialsDataReceived(data);
               break;

            case RequestType.ReadPort2Protocol:
               OnPort2ProtocolDataReceived(data);
               break;
         }
      }

      private void AllowWrite()
      {
         // Write-enable request sent twice in a row before a baud rate or address change.
         Send(new RequestBuilder(Address, Command.AllowWrite, new Byte[] { 0xA5 }));
      }

      private void _getFT3Specials()
      {
         sentRequest = RequestType.ReadFT3Specials;
         // Payload is option group 0 followed by the current register index.
         Send(new RequestBuilder(Address, Command.ReadEnipSpecialOptions, new[] { (Byte)0x00, (Byte)ft3SpecialsIndex }));
      }

      private void _getResolution()
      {
         sentRequest = RequestType.ReadResolution;
         Send(new RequestBuilder(Address, Command.GetOrSetEnipResolution));
      }

      private void _setDiscrete()
      {
         // FF FF R P SDC C1 C2 C3 C4 LS MS FL FH
         if (DiscreteNumber > 3) DiscreteNumber--;
         Byte[] command = new Byte[7];
         Byte state = (Byte)(1 << (DiscreteNumber - 1));
         command[0] = state;
         command[DiscreteNumber] = DiscreteDelay;
         command[5] = 0x9C;
         command[6] = 0x39;
         // Reset so the next measurement cycle reads data instead of repeating the command.
         DiscreteNumber = 0;
         sentRequest = RequestType.WriteDiscreteCoils;
         Send(new RequestBuilder(Address, Command.SetRemoteControlState, command));
      }

      private void _setFT3Specials()
      {
         sentRequest = RequestType.WriteFT3Specials;
         // Each branch writes one register as group 0, index, value. There is no branch for index
         // 2 because the increments never leave it there.
         if (ft3SpecialsIndex == 0x00)
            Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new[] { (Byte)0x00, (Byte)0x00, (Byte)FT3Specials.MeasurementMaskOrder }));
         else if (ft3SpecialsIndex == 0x01)
            Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new[] { (Byte)0x00, (Byte)0x01, FT3Specials.FixationPeriod }));
         else if (ft3SpecialsIndex == 0x03)
            Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new[] { (Byte)0x00, (Byte)0x03, (Byte)FT3Specials.SynchronizationPort }));
         else if (ft3SpecialsIndex == 0x04)
            Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, new[] { (Byte)0x00, (Byte)0x04, (Byte)FT3Specials.DiscreteInput2Activation }));
      }

      private void _waitForSecondChange(UInt32 unixTime)
      {
         // Spins until the clock's millisecond is 995–999 or 0–5, i.e. within about 5 ms of a
         // whole second. It then builds the SetDateTime request into Request before
         // base.BeforeSend runs.
         UInt64 i = 0;
         DateTime now;
         do
         {
            i++;
            now = DateTime.Now;
         }
         while (now.Millisecond <= 994 && now.Millisecond >= 6);
         // The sync case reads the PC clock only after the wait, so the sent second is the current
         // one.
         if (unixTime == 0) unixTime = EsDateTime.ToUnix(DateTime.Now);
         Request = new RequestBuilder(Address, Command.SetDateTime, BitConverter.GetBytes(unixTime)).GetBytes();
      }

      private void OnDescriptionDataReceived(Byte[] data)
      {
         // Cleared first; the follow-up calls below may set the tag again.
         sentRequest = RequestType.None;
         hardwareId = BitConverter.ToUInt16(data, 4);
         // Only this identifier restores Description from the reply. The other accepted identifier
         // continues with Description as it was.
         if (hardwareId == 0x3390)
         {
            Description.RestoreFromBinaryData(data);
            // The Base model disables extra settings.
            ExtraSettingsEnabled = !(Description.Model == EnipModel.Base);
         }
         if (hardwareId == 0x3390 || hardwareId == 0x0668)
         {
            // Software version 4 and later read the resolution next. OnResolutionReceived then
            // follows the same choice as the branches below: option read, update or first connect.
            if (Description.SoftVersion >= 4)
               _getResolution();
            else if (MeasurementsRequested)
               ReadFT3Specials();
            else
            {
					if (IsConnected)
					{
						IsConnecting = false;
                  OnUpdated();
					}
            	else
            	{
						IsConnecting = false;
               	IsConnected = true;
						OnConnected();
            	}
            }
         }
         else
         {
            IsConnecting = false;
            IsConnected = false;
            OnConnectionFailed();
         }
         // Keeps the resolution or options read pending. Any other follow-up has already reset
         // this field or set it again itself.
         if (sentRequest != RequestType.ReadResolution && sentRequest != RequestType.ReadFT3Specials)
            sentRequest = RequestType.None;
      }

      private void OnResolutionReceived(Byte[] data)
      {
         // Resolution data starts at offset 4 of the reply.
         Description.SetResolution(data, 4);
         if (MeasurementsRequested)
            ReadFT3Specials();
         else if (IsConnected)
         {
            IsConnecting = false;
            OnUpdated();
         }
         else
         {
            IsConnecting = false;
            IsConnected = true;
            OnConnected();
         }
      }

      private void OnFT3SpecialsDataReceived(Byte[] data)
      {
         // Byte 5 echoes the option index and byte 6 holds its value. Replies for other indexes
         // change nothing.
         if (data[5] == 0x00)
            FT3Specials.MeasurementMaskOrder = (MeasurementMaskOrder)data[6];
         else if (data[5] == 0x01)
            FT3Specials.FixationPeriod = data[6];
         else if (data[5] == 3)
            FT3Specials.SynchronizationPort = (SynchronizationPort)data[6];
         else if (data[5] == 4)
            FT3Specials.DiscreteInput2Activation = (DiscreteInput2Activation)data[6];

         // Index 2 is jumped over. Without a real-time clock, a further increment is applied when
         // the index has just reached 1 or 3.
         ft3SpecialsIndex++;
         if (ft3SpecialsIndex == 0x02) ft3SpecialsIndex = 0x03;
         if (!Description.RealTimeClock)
         {
            if (ft3SpecialsIndex == 0x01 || ft3SpecialsIndex == 0x03)
               ft3SpecialsIndex++;
         }
         // With a clock, the read ends after index 4, after 3 for software version 5 or lower, or
         // after 1 for version 2. The Base model stops once index 1 is reached. Example: version 5
         // with a clock reads 0, 1, 3.
         if (ft3SpecialsIndex > 4 ||
            Description.SoftVersion <= 5 && ft3SpecialsIndex > 3 ||
            Description.SoftVersion == 0x02 && ft3SpecialsIndex > 0x01 ||
            (ft3SpecialsIndex == 0x01 && Description.Model == EnipModel.Base))
         {
            ft3SpecialsIndex = 0;
            sentRequest = RequestType.None;
            ft3SpecialsUnknown = false;
            // When the read was started by GetData, the pending discrete command, or otherwise the
            // measurement read, follows. A plain ReadFT3Specials reports OnFT3SpecialsReceived
            // instead.
            if (MeasurementsRequested)
            {
               MeasurementsRequested = false;
               if (DiscreteNumber != 0) _setDiscrete();
               else GetData();
            }
            else OnFT3SpecialsReceived();
         }
         else
            _getFT3Specials();
      }

      private void OnPort2ProtocolDataReceived(Byte[] data)
      {
         // Byte 6 holds the value, as in option replies.
         Port2Protocol = (Port2Protocol)data[6];
         OnPort2ProtocolReceived();
      }

      private void OnCoefficientsReceived(Byte[] data)
      {
         Description.SetCoefficients(data, 4);
         OnCoefficientsReceived();
      }

      private void OnMeasurementDataReceived(Byte[] data)
      {
         // Fields are raw integers in host byte order cast to Single, with no scaling here.
         // Currents, voltages and energies are read unsigned; powers and power factors are read
         // signed.
         MeasurementData measurementData = new MeasurementData();
         measurementData.FirstHarmonicPhaseACurrent.Value = (Single)BitConverter.ToUInt16(data, 4);
         measurementData.FirstHarmonicPhaseAVoltage.Value = (Single)BitConverter.ToUInt16(data, 6);
         measurementData.FirstHarmonicPhaseAActivePower.Value = (Single)BitConverter.ToInt16(data, 8);
         measurementData.FirstHarmonicPhaseAReactivePower.Value = (Single)BitConverter.ToInt16(data, 10);
         measurementData.FirstHarmonicPhaseBCurrent.Value = (Single)BitConverter.ToUInt16(data, 12);
         measurementData.FirstHarmonicPhaseBVoltage.Value = (Single)BitConverter.ToUInt16(data, 14);
         measurementData.FirstHarmonicPhaseBActivePower.Value = (Single)BitConverter.ToInt16(data, 16);
         measurementData.FirstHarmonicPhaseBReactivePower.Value = (Single)BitConverter.ToInt16(data, 18);
         measurementData.FirstHarmonicPhaseCCurrent.Value = (Single)BitConverter.ToUInt16(data, 20);
         measurementData.FirstHarmonicPhaseCVoltage.Value = (Single)BitConverter.ToUInt16(data, 22);
         measurementData.FirstHarmonicPhaseCActivePower.Value = (Single)BitConverter.ToInt16(data, 24);
         measurementData.FirstHarmonicPhaseCReactivePower.Value = (Single)BitConverter.ToInt16(data, 26);
         measurementData.PhaseACurrent.Value = (Single)BitConverter.ToUInt16(data, 28);
         measurementData.PhaseAVoltage.Value = (Single)BitConverter.ToUInt16(data, 30);
         measurementData.PhaseAActivePower.Value = (Single)BitConverter.ToInt16(data, 32);
         measurementData.PhaseAReactivePower.Value = (Single)BitConverter.ToInt16(data, 34);
         measurementData.PhaseBCurrent.Value = (Single)BitConverter.ToUInt16(data, 36);
         measurementData.PhaseBVoltage.Value = (Single)BitConverter.ToUInt16(data, 38);
         measurementData.PhaseBActivePower.Value = (Single)BitConverter.ToInt16(data, 40);
         measurementData.PhaseBReactivePower.Value = (Single)BitConverter.ToInt16(data, 42);
         measurementData.PhaseCCurrent.Value = (Single)BitConverter.ToUInt16(data, 44);
         measurementData.PhaseCVoltage.Value = (Single)BitConverter.ToUInt16(data, 46);
         measurementData.PhaseCActivePower.Value = (Single)BitConverter.ToInt16(data, 48);
         measurementData.PhaseCReactivePower.Value = (Single)BitConverter.ToInt16(data, 50);
         measurementData.ActiveEnergyConsumed.Value = (Single)BitConverter.ToUInt32(data, 52);
         measurementData.ActiveEnergyReturned.Value = (Single)BitConverter.ToUInt32(data, 56);
         measurementData.ReactiveEnergyInductive.Value = (Single)BitConverter.ToUInt32(data, 60);
         measurementData.ReactiveEnergyCapacitive.Value = (Single)BitConverter.ToUInt32(data, 64);
         measurementData.PhaseAPowerFactor.Value = (Single)BitConverter.ToInt16(data, 68);
         measurementData.PhaseBPowerFactor.Value = (Single)BitConverter.ToInt16(data, 70);
         measurementData.PhaseCPowerFactor.Value = (Single)BitConverter.ToInt16(data, 72);
         measurementData.PowerFactor.Value = (Single)BitConverter.ToInt16(data, 74);
         Int32 freq = BitConverter.ToUInt16(data, 76);
         // Before software version 4, frequency is computed as 1000 × round(2457600 / raw, 3), and
         // a raw 0 leaves it unset. Later versions send it directly.
         if (Description.SoftVersion < 0x04)
         {
            if (freq != 0)
               measurementData.Frequency.Value = (Single)(1000 * Math.Round((2457600.0 / freq), 3));
         }
         else measurementData.Frequency.Value = (Single)freq; 
         // Inputs take bits of byte 78 from bit 0 upward. Outputs take bits of byte 79 starting at
         // bit 2, wrapping to bit 0 after bit 7.
         System.Collections.BitArray inputs = new System.Collections.BitArray(new[] { data[78] });
         System.Collections.BitArray outputs = new System.Collections.BitArray(new[] { data[79] });
         Int32 indexIn = 0;
         Int32 indexOut = 2;
         for (Int32 i = 0; i < measurementData.Discretes.Count; i++)
         {
            if (measurementData.Discretes[i].Type == DiscreteType.Input) measurementData.Discretes[i].Value = inputs[indexIn++];
            else
            {
               measurementData.Discretes[i].Value = outputs[indexOut++];
               if (indexOut >= outputs.Count) indexOut = 0;
            }
         }
         // Temperature is read only for the hardware identifier whose description is restored.
         if (hardwareId == 0x3390) measurementData.Temperature.Value = (Single)BitConverter.ToInt16(data, 82);
         UInt32 time = BitConverter.ToUInt32(data, 88);
         // A zero device time marks the model as Base and leaves the time stamps and half-hour
         // energies unset.
         if (time == 0) Description.Model = EnipModel.Base;
         else
         {
            measurementData.TimeStamp.Value = EsDateTime.FromUnix(time, BitConverter.ToUInt16(data, 86));
            measurementData.TimeStampEnergy.Value = EsDateTime.FromUnix(BitConverter.ToUInt32(data, 92));
            measurementData.HalfAnHourActiveEnergyConsumed.Value = (Single)BitConverter.ToUInt16(data, 96);
            measurementData.HalfAnHourActiveEnergyReturned.Value = (Single)BitConverter.ToUInt16(data, 98);
            measurementData.HalfAnHourReactiveEnergyCapacitive.Value = (Single)BitConverter.ToUInt16(data, 100);
            measurementData.HalfAnHourReactiveEnergyInductive.Value = (Single)BitConverter.ToUInt16(data, 102);
         }
         measurementData.LineVoltageAB.Value = (Single)BitConverter.ToUInt16(data, 106);
         measurementData.LineVoltageAC.Value = (Single)BitConverter.ToUInt16(data, 108);
         measurementData.LineVoltageBC.Value = (Single)BitConverter.ToUInt16(data, 110);
         measurementData.FirstHarmonicAverageVoltage.Value = (Single)BitConverter.ToUInt16(data, 112);
         measurementData.FirstHarmonicAverageCurrent.Value = (Single)BitConverter.ToUInt16(data, 114);
         measurementData.AverageVoltage.Value = (Single)BitConverter.ToUInt16(data, 116);
         measurementData.AverageCurrent.Value = (Single)BitConverter.ToUInt16(data, 118);
         measurementData.AverageLinearVoltage.Value = (Single)BitConverter.ToUInt16(data, 120);
         measurementData.FirstHarmonicPhaseATotalPower.Value = (Single)BitConverter.ToInt16(data, 122);
         measurementData.FirstHarmonicPhaseBTotalPower.Value = (Single)BitConverter.ToInt16(data, 124);
         measurementData.FirstHarmonicPhaseCTotalPower.Value = (Single)BitConverter.ToInt16(data, 126);
         measurementData.PhaseATotalPower.Value = (Single)BitConverter.ToInt16(data, 128);
         measurementData.PhaseBTotalPower.Value = (Single)BitConverter.ToInt16(data, 130);
         measurementData.PhaseCTotalPower.Value = (Single)BitConverter.ToInt16(data, 132);
         measurementData.ActivePower.Value = (Single)BitConverter.ToInt16(data, 134);
         measurementData.ReactivePower.Value = (Single)BitConverter.ToInt16(data, 136);
         measurementData.FirstHarmonicActivePower.Value = (Single)BitConverter.ToInt16(data, 138);
         measurementData.FirstHarmonicReactivePower.Value = (Single)BitConverter.ToInt16(data, 140);
         measurementData.TotalPower.Value = (Single)BitConverter.ToInt16(data, 142);
         measurementData.FirstHarmonicTotalPower.Value = (Single)BitConverter.ToInt16(data, 144);
         OnMeasurementDataReceived(measurementData, false);
			OnDateTimeReceived();
      }

      /// <summary>
      /// Tag values for sentRequest. The Repeated entries mark the second write-enable of a baud
      /// rate or address change.
      /// </summary>
      private enum RequestType
      {
         None,
         ReadMeasurementData,
         ReadDescriptionData,
         WriteDiscreteCoils,
         AllowBaudRateChange,
         AllowBaudRateChangeRepeated,
         WriteBaudRate,
         AllowAddressChange,
         AllowAddressChangeRepeated,
         WriteAddress,
         ChangeProtocol,
         CheckProtocol,
         ReadCoefficients,
         WriteCoefficients,
         ReadFT3Specials,
         WriteFT3Specials,
         ReadPort2Protocol,
         WritePort2Protocol,
         ReadResolution,
         WriteDateTime,
         ResetEnergyCounters
      }
   }
}

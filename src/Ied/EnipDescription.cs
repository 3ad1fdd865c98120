using System;

namespace Ied
{
	/// <summary>
	/// Специализированный объект, описывающий основные аппаратные
	/// характеристики модуля ЭНИП-2.
	/// </summary>
	public class EnipDescription
	{
		/// <summary>
		/// False until rated values or a resolution are applied; Name stays empty until then.
		/// </summary>
		private bool descriptionSet = false;
		private EnipDiscreteType discreteType = EnipDiscreteType.Input3Output4;
		
		/// <summary>
		/// Получает серийный номер модуля ЭНИП-2.
		/// </summary>
		public uint SerialNumber { get; private set; }
		
		/// <summary>
		/// Получает версию прошивки модуля ЭНИП-2.
		/// </summary>
		public int SoftVersion { get; private set; }
		
		/// <summary>
		/// Получает номинальный ток модуля ЭНИП-2.
		/// </summary>
		public int RatedCurrent { get; private set; }
		
		/// <summary>
		/// Получает номинальное напряжение модуля ЭНИП-2.
		/// </summary>
		public int RatedVoltage { get; private set; }
    
    /// <summary>
    /// Коэффициент для расчета тока.
    /// </summary>
    public ushort CurrentCoefficient { get; private set; }
    
    /// <summary>
    /// Коэффициент для расчета напряжения.
    /// </summary>
    public ushort VoltageCoefficient { get; private set; }

    /// <summary>
    /// Получает объект, определяющий коэффициенты
    /// для преобразования измерений модуля ЭНИП-2.
    /// </summary>
		public EnipResolution Resolution { get; private set; }

    /// <summary>
    /// Получает число проводов, необходимых для
    /// дискретных входов и выходов модуля ЭНИП-2.
    /// </summary>
		public int WireCount { get; private set; }

    /// <summary>
    /// Получает значение, определяющее
    /// наличие часов реального времени
    /// у модуля ЭНИП-2.
    /// </summary>
		public bool RealTimeClock { get; private set; }

    /// <summary>
    /// Gets value indicating whether ENIP-2 protocol can be changed.
    /// </summary>
    public bool CanChangeProtocol
    {
      get
      {
        // Extended models allow a protocol change only from firmware version 2 on.
        return Model == EnipModel.Base ||
          (Model == EnipModel.Extended && SoftVersion > 1);
      }
    }

    /// <summary>
    /// Gets value indicating whether port #2 protocol can be changed.
    /// </summary>
    public bool CanChangePort2Protocol
    {
      get
      {
        return SoftVersion >= 7;
      }
    }

    /// <summary>
    /// Gets value indicating whether synchronization port is available.
    /// </summary>
    public bool SynchronizationAvailable
    {
      get
      {
        return SoftVersion > 2;
      }
    }
    
    /// <summary>
    /// Получает название модуля ЭНИП-2.
    /// </summary>
		public string Name
		{
			get
			{
				if (descriptionSet)
					return string.Format("ЭНИП-2-{0}{1}/{2}",
                               WireCount != 0 ? WireCount.ToString() : "x",
					RatedCurrent, RatedVoltage);
				return String.Empty;
			}
		}
		
		/// <summary>
		/// Gets ENIP model.
		/// </summary>
    public EnipModel Model
    {
      get;
      internal set;
    }
		
		/// <summary>
		/// Создает новый экземпляр класса.
		/// </summary>
		public EnipDescription()
		{
			Reset();
		}
		
		internal void RestoreFromBinaryData(byte[] data)
		{
      // Needs at least 14 bytes: model at 6, rating code in the high nibble of 7, flags in 8,
      // firmware at 9, serial at 10..13.
      Model = (EnipModel)data[6];
			// High nibble only, e.g. 0x52 gives code 5 (4 wires, 380 V, 5 A).
			SetRatedValues((data[7] & 0xF0) / 16);
			RealTimeClock = (data[8] & 0x80) == 0x80;
			// Bit 6 of byte 8 selects the discrete layout, giving 0 or 1.
			discreteType = (EnipDiscreteType)((data[8] & 0x40) >> 6);
			SoftVersion = data[9];
			uint serial = BitConverter.ToUInt32(data, 10);
			// An all-ones serial is stored as 0, meaning no serial.
			if (serial != uint.MaxValue)
				SerialNumber = serial;
			else
				SerialNumber = 0;
		}
		
		internal void SetResolution(byte[] data, int index)
		{
      SetResolution(data, index, false);
		}

    internal void SetResolution(byte[] data, int index, bool modbus)
    {
      if (modbus)
        SoftVersion = 5;
      
      Resolution.RestoreFromBinaryData(data, index, modbus);
      // Rated current is the current resolution divided by 200, e.g. 1000 gives 5 A and 200 gives
      // 1 A.
      RatedCurrent = Resolution.Current.Value / 200;
      // A voltage resolution of 40 means 380 V and 20 means 220 V; every other value gives 100 V.
      if (Resolution.Voltage == 40)
        RatedVoltage = 380;
      else if (Resolution.Voltage == 20)
        RatedVoltage = 220;
      else
        RatedVoltage = 100;
      descriptionSet = true;
    }

    internal void SetWireCount(int wireCount)
    {
      WireCount = wireCount;
    }
    
    internal void SetCoefficients(byte[] data, int index)
    {
      SetCoefficients(data, index, false);
    }
    
    internal void SetCoefficients(byte[] data, int index, bool modbus)
    {
      // Depends on the rated values set earlier. For a 1 A device the raw current coefficient is
      // multiplied by 5, for 380 V the voltage one is divided by 4, e.g. 1000 becomes 5000 and 400
      // becomes 100.
      int current = RatedCurrent == 1 ? 5 : 1;
      int voltage = RatedVoltage == 380 ? 4 : 1;
      ushort currentCoefficient, voltageCoefficient;
      
      if (modbus)
      {
        currentCoefficient = Ied.Protocols.Modbus.ModbusBitConverter.ToUInt16(data, index);
        index += 2;
        voltageCoefficient = Ied.Protocols.Modbus.ModbusBitConverter.ToUInt16(data, index);
        index += 2;
      }
      else
      {
        currentCoefficient = BitConverter.ToUInt16(data, index);
        index += 2;
        voltageCoefficient = BitConverter.ToUInt16(data, index);
        index += 2;
      }

      // The product is cast to ushort, so raw values above 13107 at 1 A wrap around.
      CurrentCoefficient = (ushort)(currentCoefficient * current);
      VoltageCoefficient = (ushort)(voltageCoefficient / voltage);
    }
		
		internal void Reset()
		{
			descriptionSet = false;
			discreteType = EnipDiscreteType.Input3Output4;
			SerialNumber = 0;
			SoftVersion = 0;
      RatedCurrent = 5;
      RatedVoltage = 100;
      CurrentCoefficient = 1;
      VoltageCoefficient = 1;
			// A copy is taken so later changes do not alter the shared default table entry.
			Resolution = EnipResolution.Resolutions[0].Clone();
			WireCount = 0;
			RealTimeClock = false;
		}
		
		private void SetRatedValues(int ratedValuesType)
		{
			switch(ratedValuesType)
			{
				case 1:
					WireCount = 4;
					RatedVoltage = 100;
					RatedCurrent = 1;
					Resolution = new EnipResolution(200, 10);
					break;
				case 2:
					WireCount = 3;
					RatedVoltage = 220;
					RatedCurrent = 1;
					Resolution = new EnipResolution(200, 20);
					break;
				case 4:
					WireCount = 3;
					RatedVoltage = 220;
					RatedCurrent = 5;
					Resolution = new EnipResolution(1000, 20);
					break;
				case 5:
					WireCount = 4;
					RatedVoltage = 380;
					RatedCurrent = 5;
					Resolution = new EnipResolution(1000, 40);
					break;
				// Codes 0, 3 and anything above 5 fall back to 4 wires, 100 V, 5 A.
				default:
					WireCount = 4;
					RatedVoltage = 100;
					RatedCurrent = 5;
					Resolution = new EnipResolution(1000, 10);
					break;
			}
			
			descriptionSet = true;
		}
	} // EnipDescription
}

/*
 * Holds four client flags (synchronization ban, remote-control ban and two protocol bits) as
 * entries 0–3 of a bit array. Protocol turns the two protocol bits into a single choice, and
 * SetValue unpacks them from the low four bits of one byte.
 */
using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Битовая настройка
    /// </summary>
    [Serializable]
    public class ClientBitSettings : BitArraySetting, IExtraSetting
    {
        private BitSetting ModbusProtocolBit;
        private BitSetting Iec61850ProtocolBit;

        public BitSetting DenySynchronization { get; private set; }

        public BitSetting DenyDiscreteControl { get; private set; }
        /// <summary>
        /// Протокол
        /// </summary>
        public EthernetProtocol Protocol
        {
            get
            {
                // If both protocol bits are set, Modbus wins. The result is the enum value
                // numbered 0, 1 or 2.
                var index = 0;
                if (ModbusProtocolBit.Value)
                {
                    index = 1;
                }
                else
                if (Iec61850ProtocolBit.Value)
                {
                    index = 2;
                }
                return (EthernetProtocol)index;
            }
            set
            {
                // Each recognised protocol sets one bit and clears the other. Any other value
                // leaves both bits as they are.
                if (value == EthernetProtocol.None)
                {
                    ModbusProtocolBit.Value = false;
                    Iec61850ProtocolBit.Value = false;
                }
                else
                if (value == EthernetProtocol.Modbus)
                {
                    ModbusProtocolBit.Value = true;
                    Iec61850ProtocolBit.Value = false;
                }
                else
                if (value == EthernetProtocol.Iec61850)
                {
                    ModbusProtocolBit.Value = false;
                    Iec61850ProtocolBit.Value = true;
                }
            }
        }

        public override int BytesCount
        {
            get { return 2; }
        }

        public ClientBitSettings() : base(4)
        {
            ModbusProtocolBit = new BitSetting("Протокол", false, false);
            Iec61850ProtocolBit = new BitSetting("Протокол", false, false);
            DenySynchronization = new BitSetting("Запрет синхронизации", "SyncBan", false, false);
            DenyDiscreteControl = new BitSetting("Запрет телеуправления", "TuBan", false, false);

            // The array positions match the bit masks in SetValue: bit 0 for sync, bit 1 for
            // remote control, bit 2 for Modbus and bit 3 for IEC 61850.
            this[0] = DenySynchronization;
            this[1] = DenyDiscreteControl;
            this[2] = ModbusProtocolBit;
            this[3] = Iec61850ProtocolBit;
        }

        public void SetValue(byte[] value, int index)
        {
            DenySynchronization.Value = (value[index] & 0x1) == 0x1;
            DenyDiscreteControl.Value = (value[index] & 0x2) == 0x2 ;
            ModbusProtocolBit.Value =(value[index] & 0x4) == 0x4;
            // Only value[index] is read. Bit 3 counts only when bit 2 is clear, so 0x0C reads as
            // Modbus and 0x0D also sets the synchronization ban.
            Iec61850ProtocolBit.Value = !ModbusProtocolBit.Value && (value[index] & 0x8) == 0x8;
        }
    }
}

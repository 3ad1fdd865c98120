/*
 * Holds three system-wide flags (local time, local-time synchronization and Ethernet port
 * reservation) as entries 0–2 of a bit array, and loads them from the low three bits of one byte.
 */
using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Расширенная общесистемная битовая настройка
    /// </summary>
    [Serializable]
    public class GlobalBitSettings : BitArraySetting, IExtraSetting
    {
        public BitSetting UseLocalTime { get; private set; }
        
        public BitSetting UseLocalTimeSynchronization { get; private set; }

        public BitSetting EnableEthernetPortReservation { get; private set; }

        public override int BytesCount
        {
            get { return 2; }
        }

        public GlobalBitSettings() : base(3)
        {
            UseLocalTime = new BitSetting("Локальное время (с учетом перехода на летнее время)", "LocalTime", true, false);
            UseLocalTimeSynchronization = new BitSetting("Синхронизация локальным временем", "LocalTimeSynchronization", false, false);
            EnableEthernetPortReservation = new BitSetting("Резервирование Ethernet-порта", "EthernetPortReservation", false, false);

            this[0] = UseLocalTime;
            this[1] = UseLocalTimeSynchronization;
            this[2] = EnableEthernetPortReservation;
        }

        public void SetValue(byte[] value, int index)
        {
            // Only value[index] is read. For example, 0x05 sets local time and port reservation
            // and clears synchronization.
            UseLocalTime.Value = (value[index] & 0x1) == 0x1;
            UseLocalTimeSynchronization.Value = (value[index] & 0x2) == 0x2;
            EnableEthernetPortReservation.Value = (value[index] & 0x4) == 0x4;
        }
    }
}

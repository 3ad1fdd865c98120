namespace Ied.Protocols.Iec104
{
    public abstract class Acpi
    {
        private byte[] packet = new byte[Length];

        /// <summary>
        /// Формат ACPI.
        /// </summary>
        public abstract AcpiFormat Format { get; }

        /// <summary>
        /// Длина Acpi.
        /// </summary>
        public const byte Length = 4;

        /// <summary>
        /// Массив байтов ACPI.
        /// </summary>
        protected byte[] Packet
        {
            get { return packet; }
        }


        /// <summary>
        /// Массив байтов ACPI.
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            // Returns the internal array itself, so a caller that changes it changes this object.
            return packet;
        }


        /// <summary>
        /// Определение формата ACPI по первому байту.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static AcpiFormat GetFormat(byte[] data, int index)
        {
            // Bit 0 clear means I-format whatever bit 1 holds. Otherwise the two low bits give S
            // (01) or U (11).
            if ((data[index] & 0x01) == 0x00)
            {
                return AcpiFormat.FormatI;
            }

            return (AcpiFormat)(data[index] & 0x03);
        }
    }
}

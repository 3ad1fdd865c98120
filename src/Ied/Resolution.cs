/*
 * Holds a resolution value that the constructors clamp to 1–1000, plus a Normalization derived
 * from it and a base value; the value can be restored from two bytes of device data. Ordering and
 * the == operators compare Value alone.
 */
using System;
using Ied.Protocols.Modbus;

namespace Ied
{
    [Serializable]
    public class Resolution : IComparable<Resolution>

    {
        protected ushort BaseValue { get; private set; }
        public string Name { get; protected set; }
        public ushort Value { get; private set; }
        public float Normalization { get; private set; }

        internal Resolution(string name, ushort value, ushort baseValue)
            : this(value, baseValue)
        {
            this.Name = name;
        }

        internal Resolution(ushort value, ushort baseValue)
        {
            // A ushort cannot be negative, so 0 becomes 1 and anything above 1000 becomes 1000.
            if (value <= 0)
                this.Value = 1;
            else if (value > 1000)
                this.Value = 1000;
            else
                this.Value = value;

            this.BaseValue = baseValue;

            this.UpdateNormalization();
        }

        private void UpdateNormalization()
        {
            // Rounded to three places: Value 5 over BaseValue 3 gives 1.667.
            Normalization = (float)Math.Round((double)Value / BaseValue, 3);
        }

        /// <summary>
        /// Restores resolution from binary data
        /// </summary>
        public void RestoreFromBinaryData(byte[] data, int index)
        {
            this.RestoreFromBinaryData(data, index, false);
        }

        /// <summary>
        /// Restores resolution from binary data
        /// </summary>
        public void RestoreFromBinaryData(byte[] data, int index, bool modbus)
        {
            // Restored values are not clamped. The two bytes at index are read by BitConverter in
            // machine byte order, or by ModbusBitConverter when modbus is set.
            if (!modbus)
            {
                this.Value = BitConverter.ToUInt16(data, index);
                index += 2;
            }
            else
            {
                this.Value = ModbusBitConverter.ToUInt16(data, index);
                index += 2;
            }
            UpdateNormalization();
        }

        #region IComparable<Resolution> Members

        public int CompareTo(Resolution other)
        {
            // Both ushorts widen to int, so the difference cannot overflow: 3 compared with 1000
            // gives -997.
            return this.Value - other.Value;
        }

        #endregion

        #region equality methods

        public override bool Equals(object obj)
        {
            // Equals and GetHashCode keep reference identity, so two instances with equal Value
            // are == but not Equals.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Resolution r1, Resolution r2)
        {
            if ((object)r1 == null)
            {
                return ((object)r2 == null);
            }
            if ((object)r2 == null)
            {
                return false;
            }
            return (r1.Value == r2.Value);
        }

        public static bool operator !=(Resolution r1, Resolution r2)
        {
            return !(r1 == r2);
        }

        public static bool operator ==(Resolution r1, ushort r2)
        {
            // A null resolution equals no number.
            if ((object)r1 == null)
                return false;

            return (r1.Value == r2);
        }

        public static bool operator !=(Resolution r1, ushort r2)
        {
            return !(r1 == r2);
        }
        #endregion
    }
}

/*
 * Stores the quantization step of a setting as a raw 16-bit value and a scaled display value, and
 * converts between them with a multiplier looked up by physical meaning. Each of the RealValue and
 * ScaledValue setters recomputes the other value. For a discrete physical meaning the step is
 * fixed at 20 and always enabled, and the setters have no effect. Text and two-byte output write
 * zero when disabled.
 */
using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Класс, содержащий информацию о горизонтали квантования уставки
    /// </summary>
    [Serializable]
    public class Aperture : IExtraSetting
    {
        /// <summary>
        /// Фактическое (хранимое в блоке) значение ступени квантования 
        /// </summary>
        private ushort _realValue;
        /// <summary>
        /// Масштабированное (отображаемое в программе) значение ступени квантования
        /// </summary>
        private float scaledValue;
        /// <summary>
        /// Используется ли настройка
        /// </summary>
        private bool enabled;

        public int BytesCount
        {
            get { return 2; }
        }

        public float Multiplier { get; private set; }

        public PhysicalMeaning PhysicalMeaning { get; private set; }

        public string IniName { get; set; }

        public bool Enabled
        {
            get 
            {
                // Discrete apertures ignore the stored flag and always report enabled.
                if (PhysicalMeaning == PhysicalMeaning.Discrete)
                {
                    return true;
                }
                return enabled; 
            }
            set 
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    enabled = value;
                    // Enabling with a zero step resets it to 20, so an enabled aperture never
                    // keeps a zero step.
                    if (value && _realValue == 0)
                    {
                        RealValue = 20;
                    }
                }
            }
        }

        public ushort RealValue
        {
            get 
            {
                if (PhysicalMeaning == PhysicalMeaning.Discrete)
                {
                    return 20;
                }
                return _realValue; 
            }
            set 
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    _realValue = value;
                    // The scaled value is rounded to three decimals. For example, with a
                    // multiplier of 0.5, a raw value of 7 gives 3.5.
                    scaledValue = (float)Math.Round(_realValue * Multiplier, 3);
                }
            }
        }

        public float ScaledValue
        {
            get 
            {
                if (PhysicalMeaning == PhysicalMeaning.Discrete)
                {
                    return 20;
                }
                return scaledValue; 
            }
            set 
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    scaledValue = value;
                    // Rounds up. With a multiplier of 0.5, a scaled value of 3.2 gives
                    // ceiling(6.4) = 7, which then reads back as 3.5.
                    _realValue = (ushort)Math.Ceiling(scaledValue / Multiplier);
                }
            }
        }

        public Aperture(string iniName, PhysicalMeaning physicalMeaning, ushort realValue)
        {
            enabled = true;
            IniName = iniName;
            PhysicalMeaning = physicalMeaning;

            // The first coefficient with a matching physical meaning wins. If none matches,
            // Multiplier stays 0 and every scaled value comes out as 0.
            foreach (Normalization normalization in Normalization.Coefficients)
            {
                if (normalization.PhysicalMeaning == physicalMeaning)
                {
                    Multiplier = normalization.Multiplier;
                    break;
                }
            }

            // Must come after the multiplier lookup, because the RealValue setter uses Multiplier
            // to compute the scaled value.
            RealValue = realValue;
        }

        public string GetIniString()
        {
            return String.Format("{0}={1}S", IniName, Enabled ? RealValue : 0);
        }

        public byte[] GetBytes()
        {
            return Enabled ? BitConverter.GetBytes(RealValue) : new byte[2];
        }
        
        public void SetValue(string value)
        {
            RealValue = UInt16.Parse(value);
            // Set after the value, so a nonzero step enables without being reset and a zero step
            // disables.
            Enabled = RealValue != 0;
        }

        public void SetValue(byte[] data, int index)
        {
            RealValue = BitConverter.ToUInt16(data, index);
            Enabled = RealValue != 0;
        }

        public override string ToString()
        {
            return IniName;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Представляет тип, описывающий разрешение прибора.
    /// </summary>
    [Serializable]
    public class EnipResolution
    {
        #region Public in all assembly
        /// <summary>
        /// Максимальное значение тока при использовании перегрузки по току.
        /// </summary>
        public const float RatedCurrent = 5.0f;
        /// <summary>
        /// Максимальное значение напряжения при использовании перегрузки по напряжению.
        /// </summary>
        public const float PhaseRatedVoltage = 57.7f;

        /// <summary>
        /// Максимальное значение линейного напряжения при использовании перегрузки по напряжению.
        /// </summary>
        public const float LineRatedVoltage = 100f;

        /// <summary>
        /// Возвращает список разрешений, доступных для ЭНИП-2.
        /// </summary>
        public static ReadOnlyCollection<EnipResolution> Resolutions { get; private set; }

        /// <summary>
        /// Возвращает список разрешений по току, доступных для ЭНИП-2.
        /// </summary>
        public static ReadOnlyCollection<CurrentResolution> CurrentResolutions { get; private set; }

        /// <summary>
        /// Возвращает список разрешений по напряжению, доступных для ЭНИП-2.
        /// </summary>
        public static ReadOnlyCollection<VoltageResolution> VoltageResolutions { get; private set; }

        static EnipResolution()
        {
            // Each current resolution pairs a normalization value with CurrentBaseValue of 1000.
            // For example, 200 with base 1000 corresponds to a 1 A rated input.
            CurrentResolutions = new ReadOnlyCollection<CurrentResolution>(new List<CurrentResolution>(2)
            {
                new CurrentResolution("5А", 1000),
                new CurrentResolution("1А", 200)
            });
            VoltageResolutions = new ReadOnlyCollection<VoltageResolution>(new List<VoltageResolution>(2)
            {
                new VoltageResolution("57,7В", "100В", 10),
                new VoltageResolution("220В", "380В", 40)
            });

            List<EnipResolution> resolutions = new List<EnipResolution>();

            // The list is the cross product of the tables, with current in the outer loop:
            // 5А+57,7В, 5А+220В, 1А+57,7В, 1А+220В. Index 0 is the default used by the service
            // configuration.
            foreach (CurrentResolution current in CurrentResolutions)
                foreach (VoltageResolution voltage in VoltageResolutions)
                    resolutions.Add(new EnipResolution(current, voltage));

            Resolutions = new ReadOnlyCollection<EnipResolution>(resolutions);
        }

        /// <summary>
        /// Индекс разрешения по току в среди всех доступных разрешений ЭНИП-2.
        /// </summary>
        /// <param name="resolution">Разрешение по токку.</param>
        /// <returns>Индекс разрешения по току в среди всех доступных разрешений ЭНИП-2.</returns>
        public static Int32 IndexOf(CurrentResolution resolution)
        {
            for (Int32 i = 0; i < CurrentResolutions.Count; i++)
                if (resolution.Value == CurrentResolutions[i].Value)
                    return i;

            return  -1;
        }

        /// <summary>
        /// Индекс разрешения по напряжению в среди всех доступных разрешений ЭНИП-2.
        /// </summary>
        /// <param name="resolution">Разрешение по напряжению.</param>
        /// <returns>Индекс разрешения по напряжению в среди всех доступных разрешений ЭНИП-2.</returns>
        public static Int32 IndexOf(VoltageResolution resolution)
        {
            for (Int32 i = 0; i < VoltageResolutions.Count; i++)
                if (resolution.Value == VoltageResolutions[i].Value)
                    return i;

            return -1;
        }

        /// <summary>
        /// Индекс разрешения по току и напряжению в среди всех доступных разрешений ЭНИП-2.
        /// </summary>
        /// <param name="resolution">Разрешение по току и напряжению.</param>
        /// <returns>Индекс разрешения по току и напряжению в среди всех доступных разрешений ЭНИП-2.</returns>
        public static Int32 IndexOf(EnipResolution resolution)
        {
            // Matches on the raw values, so clones and table entries with the same values give the
            // same index.
            for (Int32 i = 0; i < Resolutions.Count; i++)
                if (resolution.Current.Value == Resolutions[i].Current.Value
                    && resolution.Voltage.Value == Resolutions[i].Voltage.Value)
                    return i;

            return -1;
        }

        #endregion
        /// <summary>
        /// Возвращает имя разрешения.<para/>
        /// Имя разрешения состоит из имён подразрешений <see cref="Current"/> и <see cref="Voltage"/>.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Возвращает подразрешение по току.
        /// </summary>
        public CurrentResolution Current { get; private set; }

        /// <summary>
        /// Возвращает подразрешение по напряжению.
        /// </summary>
        public VoltageResolution Voltage { get; private set; }

        #region constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EnipResolution"/>.
        /// </summary>
        /// <param name="current">Значение разрешения по току.</param>
        /// <param name="voltage">Значение разрешения по напряжению.</param>
        public EnipResolution(UInt16 current, UInt16 voltage)
        {
            // Built this way, the resolution has no combined Name. Only the sub-resolutions get
            // generated names.
            this.Current = new CurrentResolution(current);
            this.Voltage = new VoltageResolution(voltage);
        }

        public EnipResolution(CurrentResolution current, VoltageResolution voltage)
        {
            if (!String.IsNullOrEmpty(current.Name) && !String.IsNullOrEmpty(voltage.Name))
                this.Name = current.Name + "; " + voltage.Name;

            this.Current = current;
            this.Voltage = voltage;
        }
        #endregion

        /// <summary>
        /// Унаращивает и устанавливает значения из служебного протокола прибора.
        /// </summary>
        /// <param name="data">Байты, полученные из служебного протокола прибора.</param>
        /// <param name="index">Сдвиг до информации о разрешении.</param>
        public void RestoreFromBinaryData(Byte[] data, Int32 index)
        {
            this.RestoreFromBinaryData(data, index, false);
        }

        /// <summary>
        /// Унаращивает и устанавливает значения из протокола Modbus-RTU прибора.
        /// </summary>
        /// <param name="data">Байты, полученные из протокола Modbus-RTU прибора.</param>
        /// <param name="index">Сдвиг до информации о разрешении.</param>
        /// <param name="modbus">Данные из протокола Modbus-RTU?</param>
        public void RestoreFromBinaryData(Byte[] data, Int32 index, Boolean modbus)
        {
            this.Current.RestoreFromBinaryData(data, index, modbus);
            index += 2;
            this.Voltage.RestoreFromBinaryData(data, index, modbus);
            index += 2;
        }

        /// <summary>
        /// Конвертация в байты значений разрешений прибора.
        /// </summary>
        /// <returns>Подразрешения прибора как массив байтов.</returns>
        public Byte[] GetBytes()
        {
            Byte[] bytes = new Byte[4];

            Int32 start = 0;

            // Current value, then voltage value, 2 bytes each in machine byte order.
            BitConverter.GetBytes(this.Current.Value).CopyTo(bytes, 0);
            start = start + 2;

            BitConverter.GetBytes(this.Voltage.Value).CopyTo(bytes, 2);

            return bytes;
        }

        /// <summary>
        /// Создаёт копию разрешения.
        /// </summary>
        /// <returns>Копия <see cref="EnipResolution"/>.</returns>
        public EnipResolution Clone()
        {
            // Rebuilding from the values drops the custom names. The clone's Name is then built
            // from the generated ones, such as "5А; 58В".
            return new EnipResolution(new CurrentResolution(this.Current.Value), new VoltageResolution(this.Voltage.Value));
        }

        public override bool Equals(object obj)
        {
            // Equals keeps reference equality even though == compares values. Collections and
            // Dictionary keys therefore do not treat equal resolutions as equal.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Boolean operator ==(EnipResolution r1, EnipResolution r2)
        {
            // The casts to Object avoid calling this operator recursively during the null checks.
            if ((Object)r1 == null)
                return (Object)r2 == null;
            if ((Object)r2 == null)
                return false;

            // Compares the sub-resolutions with whatever == the Resolution base type defines.
            if (r1.Current != r2.Current)
                return false;
            return r1.Voltage == r2.Voltage;
        }

        public static Boolean operator !=(EnipResolution r1, EnipResolution r2)
        {
            return !(r1 == r2);
        }
    }

    /// <summary>
    /// Представляет класс разрешения по току прибора ЭНИП-2.
    /// </summary>
    [Serializable]
    public class CurrentResolution : Resolution
    {

        #region Public in all assembly
        internal const Int32 CurrentBaseValue = 1000;
        #endregion

        /// <summary>
        /// Номинальное при этом разрешении значение тока.
        /// </summary>
        public Int32 RatedValue { get; private set; }

        #region Constructors
        #region private

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CurrentResolution"/>.
        /// </summary>
        /// <param name="value">Значение коэффициента (нормализации).</param>
        internal CurrentResolution(UInt16 value) : base(value, CurrentBaseValue)
        {
            // For example, with a normalization of 1.0 this is round(5.0 × 1.0) = 5, named "5А".
            this.RatedValue = (int)Math.Round(EnipResolution.RatedCurrent * this.Normalization);
            this.Name = "" + this.RatedValue + "А";
        }
        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CurrentResolution"/>.
        /// </summary>
        /// <param name="name">Имя разрешения.</param>
        /// <param name="value">Значение коэффициента (нормализации).</param>
        internal CurrentResolution(String name, UInt16 value) : this(value)
        {
            this.Name = name;
        }
        #endregion
    }

    /// <summary>
    /// Представляет класс разрешения по напряжению прибора ЭНИП-2.
    /// </summary>
    [Serializable]
    public class VoltageResolution : Resolution
    {
        #region Public in all assembly
        internal const Int32 VoltageBaseValue = 10;

        #endregion

        /// <summary>
        /// Номинальное при этом разрешении значение линейного напряжения.
        /// </summary>
        public Int32 LineRatedValue { get; private set; }

        /// <summary>
        /// Номинальное при этом разрешении значение фазного напряжения.
        /// </summary>
        public Int32 PhaseRatedValue { get; private set; }
        /// <summary>
        /// Получает или устанавливает условное обозначение линейного напряжения (max)
        /// </summary>
        public String LineVoltageLabel { get; private set; }

        #region constructors
        #region private

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="VoltageResolution"/>.
        /// </summary>
        /// <param name="value">Значение коэффициента (нормализации).</param>
        internal VoltageResolution(UInt16 value) : base(value, VoltageBaseValue)
        {
            // For example, with a normalization of 4.0 the line value is 400 and the phase value
            // is round(230.8) = 231.
            this.LineRatedValue = (int)Math.Round(EnipResolution.LineRatedVoltage * this.Normalization);
            this.PhaseRatedValue = (int)Math.Round(EnipResolution.PhaseRatedVoltage * this.Normalization);
            this.Name = "" + this.PhaseRatedValue + "В";
        }
        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="VoltageResolution"/>.
        /// </summary>
        /// <param name="name">Имя (фазного) разрешения.</param>
        /// <param name="lineVoltageLabel">Имя линейного разрешения.</param>
        /// <param name="value">Значение коэффициента (нормализации).</param>
        internal VoltageResolution(String name, String lineVoltageLabel, UInt16 value)
            : this(value)
        {
            // The given name replaces the generated phase name. Only this constructor sets
            // LineVoltageLabel, so the other one leaves it null.
            this.Name = name;
            this.LineVoltageLabel = lineVoltageLabel;
        }
        #endregion
    }
}

/*
 * Defines the FT3 device commands as static instances, each pairing the command byte sent in a
 * request with a Russian description for display. The static constructor creates every instance
 * once, before any static member is first used. RequestBuilder accepts a Command but copies only
 * its Code into the packet. Command does not override equality, so two separately built objects
 * with the same code are distinct.
 */
namespace Ied.Protocols.FT3
{
    /// <summary>
    /// Команда УСО (протокол FT3).
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Text for display only; it plays no part in the bytes that are sent.
        /// </summary>
        public string Description
        {
            get; private set;
        }


        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="description"></param>
        public Command(byte code, string description)
        {
            Code = code;
            Description = description;
        }

        /// <summary>
        /// These properties are assigned only in the static constructor. The private setters stop
        /// other code from replacing the shared instances.
        /// </summary>
        public static Command AllowWrite { get; private set; }
        public static Command SetAddress { get; private set; }
        public static Command GetAddress { get; private set; }
        public static Command SetPasswords { get; private set; }
        public static Command SetRemoteControlState { get; private set; }
        public static Command AllowWriteSettings { get; private set; }
        public static Command GetData { get; private set; }
        public static Command GetDescription { get; private set; }
        public static Command WriteSettings { get; private set; }
        public static Command ResetEnergyCounters { get; private set; }
        public static Command ResetImpulseCounters { get; private set; }
        public static Command SetBaudRate { get; private set; }
        public static Command FixData { get; private set; }
        public static Command SetDateTime { get; private set; }
        public static Command GetDateTime { get; private set; }
        public static Command AutoFixData { get; private set; }
        public static Command GetCalibrationData { get; private set; }
        public static Command WriteEnipSpecialOptions { get; private set; }
        public static Command ReadEnipSpecialOptions { get; private set; }
        public static Command GetOrSetCoefficients { get; private set; }
        public static Command GetOrSetEnipResolution { get; private set; }

        /// <summary>
        /// The byte that RequestBuilder places at index 6 of an FT3 request.
        /// </summary>
        public byte Code { get; private set; }

        /// <summary>
        /// The codes are not listed in numeric order; for example, GetCalibrationData (0x19) comes
        /// after AutoFixData (0x26). Some codes in the 0x01 to 0x26 range, such as 0x09 to 0x11,
        /// have no instance here.
        /// </summary>
        static Command()
        {
            AllowWrite = new Command(0x01, "Подготовить датчик к записи во флеш-память");
            SetAddress = new Command(0x02, "Изменить адрес датчика");
            GetAddress = new Command(0x03, "Получить адрес датчика");
            SetPasswords = new Command(0x04, "Изменить пароли");
            SetRemoteControlState = new Command(0x05, "Телеуправление");
            AllowWriteSettings = new Command(0x06, "Разрешить запись уставок");
            GetData = new Command(0x07, "Получить данные");
            GetDescription = new Command(0x08, "Считать информацию о датчике");
            WriteSettings = new Command(0x12, "Записать уставки");
            ResetEnergyCounters = new Command(0x13, "Сбросить счетчики энергии");
            ResetImpulseCounters = new Command(0x14, "Сбросить счетчики импульсов");
            SetBaudRate = new Command(0x15, "Установить скорость обмена данными");
            FixData = new Command(0x16, "Зафиксировать данные");
            SetDateTime = new Command(0x1a, "Установить дату и время");
            GetDateTime = new Command(0x1c, "Получить дату и время");
            AutoFixData = new Command(0x26, "Фиксировать данные через заданный интервал");
            GetCalibrationData = new Command(0x19, "Считать калибровочные коэффициенты");
            WriteEnipSpecialOptions = new Command(0x22, "Записать конфигурацию особых функций");
            ReadEnipSpecialOptions = new Command(0x23, "Считать конфигурацию особых функций");
            GetOrSetCoefficients = new Command(0x24, "Считать или установить коэффициенты по току и напряжению");
            GetOrSetEnipResolution = new Command(0x25, "Считать или установить разрешение по току и напряжению");
        }
    }
}

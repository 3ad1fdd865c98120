/*
 * Describes a communication protocol by display name, ProtocolType and supported baud rates, with
 * one shared instance each for FT3 and Modbus. Those instances sit in a read-only list that the
 * implicit conversion from ProtocolType searches, so converting a type returns the same object
 * every time. GetBaudRates merges both protocols' rate lists into one array.
 */
using System.Collections.ObjectModel;
using SolvoZa;

namespace Ied
{
    public class Protocol
    {
        public string Name { get; private set; }
        public System.Collections.Generic.IList<int> BaudRates { get; private set; }
        public ProtocolType Type { get; private set; }
        private ConnectionType connectionType;
        public ConnectionType ConnectionType { get { return connectionType; } }

        /// <summary>
        /// Every protocol built here is marked as a serial connection, and its name defaults to the
        /// enum's text.
        /// </summary>
        public Protocol(ProtocolType type, System.Collections.Generic.IList<int> baudRates)
        {
            this.Name = type.ToString();
            this.Type = type;
            this.BaudRates = baudRates;
            this.connectionType = ConnectionType.Serial;

        }

        /// <summary>
        /// Runs the other constructor first, then replaces the default name with the given one.
        /// </summary>
        public Protocol(string name, ProtocolType type, System.Collections.Generic.IList<int> baudRates)
            : this(type, baudRates)
        {
            this.Name = name;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Linear search of Protocols; a ProtocolType with no entry converts to null.
        /// </summary>
        public static implicit operator Protocol(ProtocolType type)
        {
            for (int i = 0; i < Protocols.Count; i++)
            {
                if (Protocols[i].Type == type)
                {
                    return Protocols[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Static fields initialize in textual order. The rate lists must come before ft3 and
        /// modbus, and those must come before protocols, or the instances and the list would hold
        /// null references.
        /// </summary>
        static ReadOnlyCollection<int> FT3BaudRates = new ReadOnlyCollection<int>(new int[] { 38400, 19200, 9600 });
        static ReadOnlyCollection<int> ModbusBaudRates = new ReadOnlyCollection<int>(new int[] { 57600, 38400, 19200, 9600 });

        private static Protocol ft3 = new Protocol(ProtocolType.FT3, FT3BaudRates);
        private static Protocol modbus = new Protocol(ProtocolType.Modbus, ModbusBaudRates);

        static ReadOnlyCollection<Protocol> protocols = new ReadOnlyCollection<Protocol>(
            new Protocol[] { ft3, modbus, }
        );

        public static System.Collections.ObjectModel.ReadOnlyCollection<Protocol> Protocols
        {
            get
            {
                return protocols;
            }
        }

        public static int[] GetBaudRates()
        {
            // Starts from FT3's rates and appends only the Modbus rates not already present.
            // 38400, 19200 and 9600 plus 57600 give four distinct rates, ordered by Int32Comparer
            // constructed with false. Each call returns a new array.
            System.Collections.Generic.List<int> rates = new System.Collections.Generic.List<int>(FT3.BaudRates);
            foreach (int baud in Modbus.BaudRates)
            {
                if (!rates.Contains(baud))
                {
                    rates.Add(baud);
                }
            }
            rates.Sort(new Int32Comparer(false));
            return rates.ToArray();
        }

        public static Protocol FT3
        {
            get { return Protocol.ft3; }
        }

        public static Protocol Modbus
        {
            get { return Protocol.modbus; }
        }
    }
}

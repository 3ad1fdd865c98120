namespace Ied.ExtraSettings {
	/// <summary>
	/// Протокол клиента Ethernet. Без битов Modbus и МЭК 61850 работает МЭК 104, поэтому Iec104 = None.
	/// </summary>
	public enum EthernetProtocol {
		None = 0,
		Iec104 = None,
		Modbus = 1,
		Iec61850 = 2
	}
}

namespace Ied.ExtraSettings {
	/// <summary>
	/// Группа настроек алгоритма; значения - индексы узлов дерева по AlgorithmSetting.AlgorithmGroupNames,
	/// None - корневой узел клиента. Имена членов записываются в XML.
	/// </summary>
	public enum AlgorithmGroup {
		/// <summary>
		/// ТИ (осн. гармоника).
		/// </summary>
		Fi = 0,
		/// <summary>
		/// ТИ (действ.).
		/// </summary>
		RMS = 1,
		Discrete = 2,
		Energy = 3,
		None = 4
	}
}

namespace Ied.ExtraSettings {
	/// <summary>
	/// Состояние группы настроек; числа совпадают с CheckState (снят, установлен, неопределён).
	/// </summary>
	public enum SettingsEnabledState {
		Disabled = 0,
		Enabled = 1,
		Mixed = 2
	}
}

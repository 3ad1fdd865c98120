using System;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
	/// <summary>
	/// Панель дополнительных настроек (сервисных портов) устройства.
	/// </summary>
	public partial class ExtraSettingsPanel : UserControl
	{
		private Enip device;

		/// <summary>
		/// Возникает, когда панели нужен COM-порт; аргумент - имя порта.
		/// </summary>
		public event EventHandler<StringEventArgs> PortNeeded;

		/// <summary>
		/// Инициализирует панель.
		/// </summary>
		public ExtraSettingsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Задает устройство, настройки которого показывает панель.
		/// </summary>
		/// <param name="device">Устройство.</param>
		public void SetDevice(Enip device)
		{
			this.device = device;
		}
	}
}

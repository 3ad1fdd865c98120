using System;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
    /// <summary>
    /// Диалог работы с параметром "Протокол порта 2".
    /// </summary>
    public partial class Port2ProtocolDialog : Form
    {
        private Enip enip;

        /// <summary>
        /// Перечисление возможных действий с параметром "Протокол порта 2".
        /// </summary>
        private enum Action
        {
            Read,   // чтение
            Write   // запись
        }

        /// <summary>
        /// Инициализация диалога <see cref="Port2ProtocolDialog"/>.
        /// Чтение текущего значения параметра "Протокол порта 2".
        /// </summary>
        /// <param name="device">Устройство электрической компактной измерительной системы.</param>
        public Port2ProtocolDialog(Enip device)
        {
            InitializeComponent();

            this.enip = device;
            // Both subscriptions are removed in FormClosing; otherwise the device keeps calling
            // into a closed form.
            this.enip.Port2ProtocolReceived += new EventHandler(enip_Port2ProtocolReceived);
            this.enip.Port2ProtocolWritten += new EventHandler(enip_Port2ProtocolWritten);

            // The current value is requested on open; the label shows "?" until the reply event
            // arrives.
            PerformAction(Action.Read);
        }

        /// <summary>
        /// Изменить состояние кнопок "Прочитать" и "Записать".
        /// </summary>
        /// <param name="enabled">true, чтобы сделать кнопки активными, в противном случае - false.</param>
        private void SetButtonsState(bool enabled)
        {
            this.btnRead.Enabled = enabled;
            this.btnWrite.Enabled = enabled;
        }

        /// <summary>
        /// Выполнить действие с учетом текущего режима.
        /// </summary>
        /// <param name="action">Действие с учетом текущего режима "Протокол порта 2".</param>
        private void PerformAction(Action action)
        {
            // Buttons stay disabled while a request is pending and are re-enabled by the Received
            // or Written handler. If the request could not be started, no event will come, so they
            // are re-enabled here.
            bool started = false;
            this.SetButtonsState(false);
            try
            {
                switch (action)
                {
                    case Action.Read:
                        this.enip.ReadPort2Protocol();
                        break;
                    case Action.Write:
                        // Enmv takes precedence over Modbus. With neither checked, FT3 is written,
                        // which is also the designer default.
                        Port2Protocol protocol = this.rbEnmv.Checked ? Port2Protocol.Enmv :
                            this.rbModbus.Checked ? Port2Protocol.Modbus : Port2Protocol.FT3;
                        this.enip.WritePort2Protocol(protocol);
                        break;
                }
                started = true; // если ошибок не было
            }
            catch (UnauthorizedAccessException)
            {
                // Access denial on the port gets its own message with the port name. This specific
                // catch must stay before the general one.
                Notifier.Show(string.Format(Resources.PortUnauthorizedAccess, this.enip.PortName));
            }
            catch (Exception)
            {
                Notifier.Show(Resources.PortException);
            }
            if (!started) this.SetButtonsState(true);
        }

        /// <summary>
        /// Обработчик события "Прочитать" ("Протокол порта 2").
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void btnRead_Click(object sender, EventArgs e)
        {
            PerformAction(Action.Read);
        }

        /// <summary>
        /// Обработчик события "Записать" ("Протокол порта 2").
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Without local write rights nothing is written and the buttons are left as they are.
            if (!CanWriteLocal()) return;
            PerformAction(Action.Write);
        }

        /// <summary>
        /// Обработчик события "Закрыть" ("Протокол порта 2").
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Обработчик события "Записан протокол устройства на шину по порту 2".
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void enip_Port2ProtocolWritten(object sender, EventArgs e)
        {
            // The event can arrive off the UI thread. The connection is closed there, and the
            // handler is re-posted with BeginInvoke so the device thread does not wait for the
            // form. Disconnect runs only on this path, not when the event is raised on the UI
            // thread.
            if (this.InvokeRequired)
            {
                this.enip.Disconnect();
                this.BeginInvoke(new EventHandler(this.enip_Port2ProtocolWritten), sender, e);
                return;
            }
            this.SetButtonsState(true);
        }

        /// <summary>
        /// Обработчик события "Получен протокол устройства по шине по порту 2".
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        void enip_Port2ProtocolReceived(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.enip.Disconnect();
                this.BeginInvoke(new EventHandler(this.enip_Port2ProtocolReceived), sender, e);
                return;
            }
            this.SetButtonsState(true);

            // Enmv is shown with the radio button's caption; other protocols are shown by their
            // enum name.
            lCurrentProtocol.Text = enip.Port2Protocol == Port2Protocol.Enmv ? rbEnmv.Text : enip.Port2Protocol.ToString();
        }

        /// <summary>
        /// Обработчик события "Закрытие диалога ("Протокол порта 2")".
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргументы события.</param>
        private void Port2ProtocolDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removal works with new delegate instances because delegates compare equal by target
            // and method.
            enip.Port2ProtocolReceived -= new EventHandler(enip_Port2ProtocolReceived);
            enip.Port2ProtocolWritten -= new EventHandler(enip_Port2ProtocolWritten);
        }

        /// <summary>
        /// Проверить права доступа на локальную запись и предложить ввести пароль, если прав нет.
        /// </summary>
        /// <returns>true, если права доступа на запись в текущую конфигурацию получены, в противном
        /// случае - false.</returns>
        private bool CanWriteLocal()
        {
            if (!Security.CanWriteLocal)
            {
                AuthorizationDialog authorization = new AuthorizationDialog();
                // A message is shown only when the user confirmed the dialog and still has no
                // rights. Cancelling is silent.
                if (authorization.ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
                {
                    Notifier.Show(Resources.AccessDeniedLocal);
                }
            }
            // Rights are read again, since the dialog may have granted them.
            return Security.CanWriteLocal;
        }
    }
}

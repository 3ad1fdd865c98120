/*
 * Carries raw bytes over a serial port for the IEC 101 transport. Send writes a packet, opening
 * the port first if needed, and keeps it for Resend. Each DataReceived event from the port is read
 * out and passed on as one chunk. Connect reports the outcome through Connected or
 * ConnectionFailed, and Send triggers those events too when it opens the port.
 */
using System;
using System.IO.Ports;

namespace Ied
{
    /// <summary>
    /// SerialPort link with 8 data bits and one stop bit. With an empty port name no port is
    /// created: Connect reports a failure, SetConnection does nothing and sends are dropped.
    /// </summary>
    public class EnipServiceSerial : IEnipServicePhysical
    {
        private SerialPort port;
        private byte[] LastPacketSent;

        # region IEnipConnection Members

        public int BitRate
        {
            get
            {
                // With no port the rate reads as 19200, which gives the IEC 101 transport a 400 ms
                // timeout.
                if (port == null) { return 19200; }
                return port.BaudRate;
            }
        }

        public bool IsConnected
        {
            get
            {
                return this.port != null && this.port.IsOpen;
            }
        }

        public string PortName
        {
            get { return this.port == null ? null : this.port.PortName; }
        }

        public event EventHandler<EnipServicePhysicalEventArgs> Connected;
        public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;
        public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;

        #endregion

        public EnipServiceSerial(string portName, int baudRate, Parity parity)
            : base()
        {
            if (!String.IsNullOrEmpty(portName))
            {
                this.port = new SerialPort(portName, baudRate, parity, 8, StopBits.One);
                this.port.DataReceived += this.port_DataReceived;
            }
        }

        public void Connect()
        {
            // A port that is missing or busy stays closed, and ConnectionFailed reports it.
            if (this.port != null && !this.port.IsOpen)
            {
                try
                {
                    this.port.Open();
                }
                catch { }
            }
            if (this.IsConnected && this.Connected != null)
            {
                this.Connected(this, EnipServicePhysicalEventArgs.Empty);
            }
            else if (!this.IsConnected && this.ConnectionFailed != null)
            {
                this.ConnectionFailed(this, EnipServicePhysicalEventArgs.Empty);
            }
        }

        public void Disconnect()
        {
            if (this.port != null && this.port.IsOpen)
            {
                this.port.Close();
            }
        }

        /// <summary>
        /// New settings apply to the closed port and take effect at the next Connect or Send, which
        /// reopen it.
        /// </summary>
        public void SetConnection(string portName, int baudRate, Parity parity)
        {
            if (this.port == null)
            {
                return;
            }
            if (this.port.IsOpen)
            {
                this.port.Close();
            }
            this.port.PortName = portName;
            this.port.BaudRate = baudRate;
            this.port.Parity = parity;
        }

        #region IEnipServicePhysical Members


        public void Resend()
        {
            if (this.LastPacketSent != null)
            {
                this.Send(this.LastPacketSent);

            }
        }

        public void Send(byte[] data)
        {
            // The packet is stored before the null and open checks, so Resend repeats it even if
            // it was never written.
            this.LastPacketSent = data;
            if (this.port == null)
            {
                return;
            }
            if (!port.IsOpen)
            {
                // Opening the port here raises Connected or ConnectionFailed from inside Send.
                this.Connect();
            }
            if (this.port.IsOpen)
            {
                this.port.Write(data, 0, data.Length);
            }
        }


        #endregion

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] tempBuffer = null;

            try
            {
                // Reads whatever is buffered at this moment, so one frame may arrive split over
                // several events, which the transport joins. A read error drops the chunk.
                int bytesToRead = this.port.BytesToRead;
                tempBuffer = new byte[bytesToRead];
                this.port.Read(tempBuffer, 0, bytesToRead);
            }
            catch { return; }

            if (this.DataReceived != null)
            {
                this.DataReceived(this, new EnipServicePhysicalEventArgs(tempBuffer));
            }
        }
    }
}

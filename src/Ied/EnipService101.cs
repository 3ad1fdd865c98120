/*
 * Sends IEC 101 requests over a USB or serial link and rebuilds the device's replies from the
 * chunks the link delivers. Outgoing ASDUs pass through RequestBuilder to the physical link, and
 * each send starts a response timer. ProcessData gathers chunks in the shared IncomingData and
 * temp buffers until one whole frame is present. CheckData then tests its framing and checksum and
 * raises a confirmation, bad-confirmation or answer event, or asks the link to resend. The timer
 * is stopped on each chunk and restarted while a frame is incomplete; if it runs out, it clears
 * the buffers and raises ResponseTimedOut.
 */
using System;
using System.IO.Ports;
using System.Timers;
using System.Threading;

using Ied.Protocols.FT12;
using Ied.Protocols.Iec101;

using UsbHid;

namespace Ied
{
    public class EnipService101 : EnipServiceTransportBase, IEnipServiceTransport
    {
        #region IEnipServiceTransport Members

        public event EventHandler<EnipServiceTransportEventArgs> AnswerReceived;
        public event EventHandler<EnipServiceTransportEventArgs> BadConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> Connected;
        public event EventHandler<EnipServiceTransportEventArgs> ConnectionFailed;
        public event EventHandler<EnipServiceTransportEventArgs> ConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> ResponseTimedOut;

        public void Connect()
        {
            this.physical.Connect();
        }

        /// <summary>
        /// When the link needs it, a RevertToModbus ASDU goes out before the link closes, followed
        /// by a 50 ms pause. Stopping the timer keeps ResponseTimedOut from firing for a reply
        /// nobody awaits.
        /// </summary>
        public void Disconnect()
        {
            if (this.physical.IsConnected && this.modbusSwitchNeeded)
            {
                this.Send(new Asdu(1, COT.Activation, SubFunction.RevertToModbus));
                this.responseTimeOut.Stop();
                this.waitHandle.WaitOne(50, false);
            }
            this.physical.Disconnect();
        }

        public void Resend()
        {
            // The timer starts before the repeat, so the repeat is timed like a new request.
            this.responseTimeOut.Start();
            this.physical.Resend();
        }

        public void Send(Asdu asdu)
        {
            // Runs at most once per instance because the flag is cleared first. The fixed
            // eight-byte packet is followed by a stopped timer and a 50 ms pause before the ASDU
            // itself is sent. The constructors set the flag for USB links and for serial links
            // without parity.
            if (this.attemptToChangeProtocol)
            {
                this.attemptToChangeProtocol = false;
                this.Send(new byte[] { 0xfe, 0x06, 0x00, 0x01, 0xff, 0xfa, 0x0d, 0xb6 });
                this.responseTimeOut.Stop();
                this.waitHandle.WaitOne(50, false);
            }

            this.LastAsdu = asdu;
            this.Send(new RequestBuilder(asdu));
        }

        public void SendConfirmation()
        {
            this.Send(new RequestBuilder(new FixedLengthAsdu()));
        }

        public void SendLastAsdu()
        {
            if (this.LastAsdu != null)
            {
                this.Send(this.LastAsdu);
            }
        }

        #endregion
        private void Send(IRequestBuilder request)
        {
            this.Send(request.GetBytes());
        }

        /// <summary>
        /// Every framed request passes through here, so each one restarts the response timer.
        /// </summary>
        private void Send(byte[] data)
        {
            this.physical.Send(data);
            this.responseTimeOut.Start();
        }

        /// <summary>
        /// attemptToChangeProtocol requests the one-off packet before the first ASDU, and
        /// modbusSwitchNeeded requests a RevertToModbus ASDU in Disconnect; both are fixed by the
        /// constructor.
        /// </summary>
        private bool attemptToChangeProtocol, modbusSwitchNeeded;
        private System.Timers.Timer responseTimeOut = new System.Timers.Timer();

        private EventWaitHandle waitHandle;

        public EnipService101(EnipUsb enipUsb)
        {
            this.physical = new EnipServiceUsb(enipUsb);
            this.modbusSwitchNeeded = true;
            this.attemptToChangeProtocol = true;
            this.responseTimeOut.Interval = 2000;
            this.Initialize();
        }

        public EnipService101(string portName, int baudRate, Parity parity)
        {
            this.physical = new EnipServiceSerial(portName, baudRate, parity);
            this.modbusSwitchNeeded = parity == Parity.None;
            this.attemptToChangeProtocol = modbusSwitchNeeded;
            // The timeout falls as the bit rate rises, using integer division with a 20 ms floor:
            // 7,680,000 / 9600 gives 800 ms, / 19200 gives 400 ms and / 115200 gives 66 ms.
            this.responseTimeOut.Interval = Math.Max(20, EnipService101.connectTimeOutConstant / this.physical.BitRate);
            this.Initialize();
        }

        private void Initialize()
        {
            this.physical.Connected += this.physical_Connected;
            this.physical.ConnectionFailed += this.physical_ConnectionFailed;
            this.physical.DataReceived += this.ProcessData;

            // With AutoReset off, the timer fires once per start.
            this.responseTimeOut.AutoReset = false;
            this.responseTimeOut.Elapsed += this.responseTimeOut_Elapsed;
            this.waitHandle = new AutoResetEvent(false);
        }

        /// <summary>
        /// Handles one chunk from the link. Bytes did arrive, so a pending timeout is cancelled at
        /// once; it is started again whenever the frame is still incomplete.
        /// </summary>
        private void ProcessData(object sender, EnipServicePhysicalEventArgs e)
        {
            this.responseTimeOut.Stop();

            byte[] data = e.Data;
            int len = data.Length;
            if (len == 0)
            {
                return;
            }

            if (this.IncomingData == null)
            {
                // With no frame started, a single byte cannot give the length, so it is parked in
                // temp. Later chunks are appended until more than four bytes are held. For
                // example, chunks of 1, 1 and 3 bytes are held as 1 and then 2 bytes, and are
                // parsed once joined into 5.
                if (len < 2 || this.temp != null)
                {
                    if (this.temp == null)
                    {
                        this.temp = data;
                        // The pause is ceil(8 × 9600 / BitRate) ms: 8 ms at 9600, 4 ms at 19200
                        // and 1 ms at 115200.
                        this.waitHandle.WaitOne((int)Math.Ceiling(EnipService101.delayCoefficient * 9600.0 / this.physical.BitRate), false);
                        this.responseTimeOut.Start();
                        return;
                    }
                    byte[] t = new byte[this.temp.Length + len];
                    this.temp.CopyTo(t, 0);
                    data.CopyTo(t, this.temp.Length);
                    if (t.Length > 4)
                    {
                        this.temp = null;
                        data = t;
                        len = data.Length;
                    }
                    else
                    {
                        this.temp = t;
                        this.waitHandle.WaitOne((int)Math.Ceiling(EnipService101.delayCoefficient * 9600.0 / this.physical.BitRate), false);
                        this.responseTimeOut.Start();
                        return;
                    }
                }
                if (len >= 2)
                {
                    // A first byte of 0x10 marks the 5-byte fixed form. Any other first byte is
                    // read as the variable form, whose second byte L gives L + 6 bytes; for
                    // example, L = 10 gives 16.
                    if (data[0] == 0x10)
                    {
                        this.AnswerLength = 5;
                    }
                    else
                    {
                        this.AnswerLength = data[1] + 6;
                    }
                    this.ReceivedLength = 0;
                    this.IncomingData = new byte[AnswerLength];
                }
            }
            if (this.IncomingData != null)
            {
                // The chunk fits within what is still missing. The frame is checked once the count
                // reaches AnswerLength; otherwise the pause and timer start again to wait for the
                // rest.
                if (len + this.ReceivedLength <= this.AnswerLength)
                {
                    for (int i = 0; i < len; i++)
                    {
                        this.IncomingData[i + this.ReceivedLength] = data[i];
                    }
                    this.ReceivedLength += len;
                    if (this.ReceivedLength == this.AnswerLength)
                    {
                        this.CheckData(this.IncomingData);
                        this.IncomingData = null;
                    }
                    else
                    {
                        this.waitHandle.WaitOne((int)Math.Ceiling(EnipService101.delayCoefficient * 9600.0 / this.physical.BitRate), false);
                        this.responseTimeOut.Start();
                    }
                }
                else
                {
                    // The chunk runs past this frame, so only the diff missing bytes complete it
                    // and the rest goes back through ProcessData as a new chunk. With AnswerLength
                    // 5, ReceivedLength 0 and a 7-byte chunk, 5 bytes are checked and 2 start the
                    // next frame.
                    int diff = this.AnswerLength - this.ReceivedLength;

                    for (int i = 0; i < diff; i++)
                    {
                        this.IncomingData[i + this.ReceivedLength] = data[i];
                    }
                    this.CheckData(this.IncomingData);
                    this.IncomingData = null;
                    int count = len - diff;
                    byte[] newData = new byte[count];
                    for (int i = 0; i < count; i++)
                    {
                        newData[i] = data[i + diff];
                    }
                    this.ProcessData(sender, new EnipServicePhysicalEventArgs(newData));
                }
            }
        }
        private void CheckData(byte[] data)
        {
            // The fixed form is exactly 5 bytes: 0x10, two bytes, their CalcSum checksum at index
            // 3, and 0x16 last.
            bool shortAnswerFormat = (data[0] == 0x10 && data.Length == 5 && data[4] == 0x16 && data[3] == SolvoZa.ByteSum.CalcSum(data, 1, 2));
            if (shortAnswerFormat)
            {
                FixedLengthAsdu positiveAnswer = new FixedLengthAsdu(data, 1);
                // Command 0x09 is reported as BadConfirmationReceived and any other command as
                // ConfirmationReceived; both events pass null arguments rather than Empty.
                if (positiveAnswer.Command == 0x09)
                {
                    if (this.BadConfirmationReceived != null)
                    {
                        this.BadConfirmationReceived(this, null);
                    }
                }
                else if (this.ConfirmationReceived != null)
                {
                    this.ConfirmationReceived(this, null);
                }
            }
            else if (data[0] == 0x68 && data[1] == data[2] && data[3] == data[0] && data.Length == data[1] + 6 && data[data.Length - 1] == 0x16 && data[data.Length - 2] == SolvoZa.ByteSum.CalcSum(data, 4, data[1]))
            {
                // The variable form is accepted only when bytes 0 and 3 are 0x68, bytes 1 and 2
                // are equal, the total length is L + 6, 0x16 is last, and the byte before it is
                // the CalcSum of the L bytes starting at index 4.
                AnswerAnalyzer answer = new AnswerAnalyzer(data);
                if (this.AnswerReceived != null)
                {
                    this.AnswerReceived(this, new EnipServiceTransportEventArgs(answer.Asdu));
                }
            }
            else
            {
                // A frame that fails both checks raises no event; the link repeats its last packet
                // and the timer restarts.
                this.Resend();
            }
        }
        private void physical_Connected(object sender, EnipServicePhysicalEventArgs e)
        {
            if (this.Connected != null)
            {
                this.Connected(this, EnipServiceTransportEventArgs.Empty);
            }
        }

        private void physical_ConnectionFailed(object sender, EnipServicePhysicalEventArgs e)
        {
            if (this.ConnectionFailed != null)
            {
                this.ConnectionFailed(this, EnipServiceTransportEventArgs.Empty);
            }
        }

        private void responseTimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A frame cut short is dropped, so the next reply starts a frame of its own.
            this.IncomingData = null;
            this.temp = null;
            if (this.ResponseTimedOut != null)
            {
                this.ResponseTimedOut(this, EnipServiceTransportEventArgs.Empty);
            }
        }
    }
}

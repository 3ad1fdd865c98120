/*
 * Runs an IEC 104 session over a TCP link. It opens the link, starts data transfer with a StartDT
 * exchange, then sends ASDUs in numbered I-frames while counting and acknowledging the peer's
 * frames. ProcessData rebuilds whole frames from socket chunks, and AnalyzeData decodes them and
 * dispatches by APCI format to the OnApduReceived overloads, which update the send and receive
 * numbers and raise the transport events. Five timers drive the session: forced and delayed
 * acknowledgement, an answer timeout, a test-frame timeout and a keep-alive test frame. An ASDU
 * sent while the link is down waits until StartDT is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Timers;
using Ied.Protocols.Iec104;
using Ied.Protocols.Iec101;

namespace Ied
{
    public class EnipService104 : EnipServiceTransportBase, IEnipServiceTransport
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
            // Counters and the first I-frame header start again at zero for each new connection.
            this.sentNumber = this.receivedNumber = 0;
            this.unconfirmedReceived = this.unconfirmedSent = 0;
            this.SentAcpi = new AcpiFormatI(0, 0);
            this.physical.Connect();
        }

        public void Disconnect()
        {
            // During data transfer the link is not closed here. Pending acknowledgements go out,
            // then StopDT act; the StopDT con reply calls Disconnect again with DataTransfer
            // false, and that call closes the link.
            if (DataTransfer)
            {
                this._sendConfirmation();
                Send(new AcpiFormatU(AcpiFormatUCommand.StopDTActivate));
            }
            else
            {
                this.physical.Disconnect();
            }
        }

        public void Resend()
        {
        }

        public void Send(Asdu asdu)
        {
            this.LastAsdu = asdu;
            if (physical.IsConnected)
            {
                // The answer timer gives the peer 15 s to reply. In send mode, the confirm timer
                // gives it 10 s to acknowledge before the session is stopped.
                this.answerApduTimer.Start();
                if (mode == Mode.Send)
                {
                    this.unconfirmedSent++;
                    this.confirmApduTimer.Start();
                }
                // The frame carries the current send and receive numbers, and the send number
                // advances afterwards. The first ASDU goes out as I(0, 0), and the next as I(1, 0)
                // if nothing was received in between.
                Send(new RequestBuilder(SentAcpi, asdu));
                this.sentNumber++;
                this.SentAcpi = new AcpiFormatI(sentNumber, SentAcpi.ReceivedNumber);
            }
            else
            {
                // With the link down, the ASDU stays in LastAsdu and is sent when StartDT con
                // arrives.
                this.SendOnConnect = true;
                this.Connect();
            }
        }

        public void SendConfirmation()
        {
        }

        public void SendLastAsdu()
        {
        }

        public void SetReceiveMode(int w)
        {
            this.mode = Mode.Receive;
            this._w = w;
        }

        public void SetSendMode(int k)
        {
            this.mode = Mode.Send;
            this._k = k;
        }

        #endregion

        /// <summary>
        /// _w is the count of received I-frames at which receive mode forces an S-frame after 20 ms
        /// instead of 10 s.
        /// </summary>
        private int _k = 12, _w = 8;


        /// <summary>
        /// Holds Receive, the enum's default, until SetSendMode is called.
        /// </summary>
        private Mode mode;
        private AcpiFormatI SentAcpi = new AcpiFormatI(0, 0);
        private int unconfirmedSent;
        private int unconfirmedReceived;
        private ushort receivedNumber;
        private ushort sentNumber;
        private bool DataTransfer;
        private bool SendOnConnect = false;

        private enum Mode
        {
            Receive,
            Send
        }

        /// <summary>
        /// The timers are: 20 ms forced acknowledgement after _w frames; 10 s delayed
        /// acknowledgement, or in send mode the wait for the peer's acknowledgement; 15 s for an
        /// answer; 15 s for any frame after a StartDT, StopDT or test request; and 25 s of silence
        /// before a test frame.
        /// </summary>
        private Timer forceConfirmTimer = new Timer(20);
        private Timer confirmApduTimer = new Timer(10000);
        private Timer answerApduTimer = new Timer(15000);
        private Timer testApduTimer = new Timer(15000);
        private Timer keepAliveTimer = new Timer(25000);



        public EnipService104(IPAddress ipAddress)
        {
            this.physical = new EnipServiceSocket(ipAddress);
            this.physical.DataReceived += ProcessData;
            this.physical.Connected += this.physical_Connected;
            this.physical.ConnectionFailed += this.physical_ConnectionFailed;

            this.forceConfirmTimer.AutoReset = false;
            // Uses the confirm handler, so both timers send an S-frame in receive mode.
            this.forceConfirmTimer.Elapsed += this.confirmApduTimer_Elapsed;

            this.confirmApduTimer.AutoReset = false;
            this.confirmApduTimer.Elapsed += this.confirmApduTimer_Elapsed;

            this.answerApduTimer.AutoReset = false;
            this.answerApduTimer.Elapsed += this.answerApduTimer_Elapsed;

            this.testApduTimer.AutoReset = false;
            this.testApduTimer.Elapsed += this.testApduTimer_Elapsed;

            this.keepAliveTimer.AutoReset = false;
            this.keepAliveTimer.Elapsed += this.keepAliveTimer_Elapsed;
        }

        /// <summary>
        /// Acknowledges every I-frame received so far with one S-frame carrying the next expected
        /// receive number. With nothing pending, nothing is sent.
        /// </summary>
        private void _sendConfirmation()
        {
            if (this.unconfirmedReceived > 0)
            {
                this.unconfirmedReceived = 0;
                Send(new AcpiFormatS(SentAcpi.ReceivedNumber));
            }
        }

        /// <summary>
        /// Sends an empty packet: not a byte goes into the stream, so the peer's framing stays whole.
        /// </summary>
        private void SendEmptyPacket()
        {
            this.physical.Send(new byte[0]);
        }

        private void Send(Acpi acpi)
        {
            // Only the three APCI formats can be framed; anything else raises ArgumentException.
            if (acpi.Format != AcpiFormat.FormatU && acpi.Format != AcpiFormat.FormatS && acpi.Format != AcpiFormat.FormatI)
            {
                throw new ArgumentException();
            }
            if (acpi.Format == AcpiFormat.FormatU)
            {
                AcpiFormatUCommand command = ((AcpiFormatU)acpi).Command;
                // These U commands expect a reply, so the test timer starts. Any received frame
                // stops it in AnalyzeData; 15 s without one ends data transfer.
                if (command == AcpiFormatUCommand.StartDTActivate
                   || command == AcpiFormatUCommand.StopDTActivate || command == AcpiFormatUCommand.TestActivate)
                {
                    this.testApduTimer.Start();
                }
            }
            this.Send(new RequestBuilder(acpi));
        }

        private void Send(IRequestBuilder request)
        {
            byte[] data = request.GetBytes();
            this.physical.Send(data);
        }

        private void ProcessData(object sender, EnipServicePhysicalEventArgs e)
        {
            byte[] data = e.Data;
            int len = data.Length;


            if (len == 0)
            {
                return;
            }
            if (IncomingData == null)
            {
                // Chunks too short to hold the length byte are gathered in temp until more than
                // four bytes are held. Unlike the serial transport, there are no pauses or
                // timeouts.
                if (len < 2 || this.temp != null)
                {
                    if (this.temp == null)
                    {
                        this.temp = data;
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
                        return;
                    }
                }
                if (len >= 2)
                {
                    // The second byte counts the bytes after the first two, so a value of 4 gives
                    // a 6-byte frame and 14 gives 16.
                    this.AnswerLength = data[1] + 2;
                    this.ReceivedLength = 0;
                    this.IncomingData = new byte[this.AnswerLength];
                }
            }
            if (IncomingData != null)
            {
                if (len + ReceivedLength <= AnswerLength)
                {
                    for (int i = 0; i < len; i++)
                    {
                        IncomingData[i + ReceivedLength] = data[i];
                    }
                    ReceivedLength += len;
                    if (ReceivedLength == AnswerLength)
                    {
                        AnalyzeData(IncomingData);
                        this.IncomingData = null;
                    }
                }
                else
                {
                    // Bytes beyond the current frame are split off and parsed again as the start
                    // of the next frame.
                    int diff = AnswerLength - ReceivedLength;

                    for (int i = 0; i < diff; i++)
                    {
                        IncomingData[i + ReceivedLength] = data[i];
                    }
                    AnalyzeData(IncomingData);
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

        private void AnalyzeData(byte[] data)
        {
            // Any received frame counts as the reply to a pending StartDT, StopDT or test request.
            this.testApduTimer.Stop();
            AnswerAnalyzer response = new AnswerAnalyzer(data);
            // A frame whose APCI cannot be decoded raises BadConfirmationReceived with null
            // arguments and returns before the keep-alive timer is restarted.
            if (response.Acpi == null)
            {
                if (this.BadConfirmationReceived != null)
                {
                    this.BadConfirmationReceived(this, null);
                }
                return;
            }
            switch (response.Acpi.Format)
            {
                case AcpiFormat.FormatU:
                    this.OnApduReceived((AcpiFormatU)response.Acpi);
                    break;
                case AcpiFormat.FormatS:
                    this.OnApduReceived((AcpiFormatS)response.Acpi);
                    break;
                case AcpiFormat.FormatI:
                    this.OnApduReceived((AcpiFormatI)response.Acpi, response.Asdu);
                    break;
                default: break;
            }
            // The keep-alive timer is started only here, so a test frame goes out after 25 s with
            // no decoded frame, counted from the first one.
            this.keepAliveTimer.Stop();
            this.keepAliveTimer.Start();
        }

        private void OnApduReceived(AcpiFormatU acpi)
        {
            switch (acpi.Command)
            {
                case AcpiFormatUCommand.StartDTActivate:
                    this.Send(new AcpiFormatU(AcpiFormatUCommand.StartDTConfirm));
                    break;
                // StartDT con opens data transfer: Connected is raised and any ASDU waiting from
                // Send goes out.
                case AcpiFormatUCommand.StartDTConfirm:
                    this.DataTransfer = true;
                    if (this.Connected != null)
                    {
                        Connected(this, null);
                    }
                    if (this.SendOnConnect)
                    {
                        this.SendOnConnect = false;
                        Send(this.LastAsdu);
                    }
                    break;
                // StopDT act from the peer is confirmed, then ConnectionFailed is raised; with
                // DataTransfer already false, Disconnect closes the link.
                case AcpiFormatUCommand.StopDTActivate:
                    Send(new AcpiFormatU(AcpiFormatUCommand.StopDTConfirm));
                    this.DataTransfer = false;
                    if (this.ConnectionFailed != null)
                    {
                        this.ConnectionFailed(this, null);
                    }
                    this.Disconnect();
                    break;
                case AcpiFormatUCommand.StopDTConfirm:
                    this.DataTransfer = false;
                    this.Disconnect();
                    break;
                case AcpiFormatUCommand.TestActivate:
                    Send(new AcpiFormatU(AcpiFormatUCommand.TestConfirm));
                    break;
                default: break;
            }
        }

        private void OnApduReceived(AcpiFormatS acpi)
        {

            // In send mode any S-frame cancels the acknowledgement wait. The unacknowledged count
            // is cleared only when the S-frame acknowledges every frame sent so far.
            if (this.mode == Mode.Send)
            {
                this.confirmApduTimer.Stop();
            }
            if (this.sentNumber == acpi.ReceivedNumber)
            {
                this.unconfirmedSent = 0;
            }
            // An empty send follows each S-frame before ConfirmationReceived is raised.
            this.SendEmptyPacket();
            if (this.ConfirmationReceived != null)
            {
                this.ConfirmationReceived(this, null);
            }
        }

        private void OnApduReceived(AcpiFormatI acpi, Asdu asdu)
        {
            // In receive mode both acknowledgement timers stop here and are restarted below from
            // the new count.
            if (this.mode == Mode.Receive)
            {
                this.forceConfirmTimer.Stop();
                this.confirmApduTimer.Stop();
            }
            else if (this.sentNumber == acpi.ReceivedNumber)
            {
                // In send mode the peer's receive number confirms the sent frames, as an S-frame does.
                this.confirmApduTimer.Stop();
                this.unconfirmedSent = 0;
            }
            // A null ASDU throws after the timers above have already been stopped.
            if (asdu == null)
            {
                throw new ArgumentNullException();
            }
            // Later frames acknowledge the peer's send number plus one: an I-frame numbered 5
            // makes outgoing frames carry 6.
            this.receivedNumber = acpi.SentNumber;
            this.SentAcpi = new AcpiFormatI(sentNumber, this.receivedNumber + 1);
            if (this.mode == Mode.Receive)
            {
                // With _w = 8, the eighth unacknowledged frame schedules an S-frame in 20 ms;
                // frames one to seven restart the 10 s timer instead.
                if (++this.unconfirmedReceived >= _w)
                {
                    this.forceConfirmTimer.Start();
                }
                else
                {
                    this.confirmApduTimer.Start();
                }
            }
            // Sporadic ASDUs are acknowledged but raise no event. Any other ASDU raises
            // AnswerReceived, and stops the answer timeout when it acknowledges all sent frames.
            if (asdu.COT != COT.Sporadic)
            {
                if (this.sentNumber == acpi.ReceivedNumber)
                {
                    this.answerApduTimer.Stop();
                }
                if (this.AnswerReceived != null)
                {
                    this.AnswerReceived(this, new EnipServiceTransportEventArgs(asdu));
                }
            }
        }

        private void physical_Connected(object sender, EnipServicePhysicalEventArgs e)
        {
            // A fresh link first asks the peer to start data transfer; this class raises Connected
            // only after the confirmation arrives.
            this.Send(new AcpiFormatU(AcpiFormatUCommand.StartDTActivate));
        }

        private void physical_ConnectionFailed(object sender, EnipServicePhysicalEventArgs e)
        {
            if (this.ConnectionFailed != null)
            {
                this.ConnectionFailed(this, null);
            }
        }

        private void confirmApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Receive mode acknowledges pending frames; in send mode a missing acknowledgement
            // stops the session.
            if (this.mode == Mode.Receive)
            {
                this._sendConfirmation();
            }
            else if (this.mode == Mode.Send)
            {
                this.Disconnect();
            }
        }

        private void answerApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.ResponseTimedOut != null)
            {
                this.ResponseTimedOut(this, null);
            }
        }

        private void testApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With no reply to a StartDT, StopDT or test request, data transfer ends and the
            // answer timeout is cancelled so that it cannot report a second time.
            this.DataTransfer = false;
            this.answerApduTimer.Stop();
            if (this.ResponseTimedOut != null)
            {
                this.ResponseTimedOut(this, null);
            }
        }

        private void keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Send(new AcpiFormatU(AcpiFormatUCommand.TestActivate));
        }
    }
}

/*
 * Connects to a device on TCP port 2404 and carries raw bytes for the IEC 104 transport. Connect
 * starts a non-blocking asynchronous connect guarded by a 3 s timer; whichever of OnConnect and
 * the timer clears the connecting flag first reports the result. Once connected, OnReceive copies
 * each chunk out of a 4096-byte buffer, raises DataReceived and re-arms the receive, while sends
 * complete in OnSend. Failures raise ConnectionFailed and close the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace Ied
{
    public class EnipServiceSocket : IEnipServicePhysical
    {
        private Socket client;
        private byte[] buffer = new byte[4096];
        private IPEndPoint serverEndPoint;
        private Timer connectTimeOut = new Timer();
        private bool connecting;
        private byte[] PacketToBeSent, LastPacketSent;

        #region IEnipServicePhysical Members

        public int BitRate
        {
            // Fixed at 10,000,000 whatever the link does.
            get { return 10000000; }
        }

        public bool IsConnected
        {
            get { return this.client != null && client.Connected; }
        }

        public IPAddress IPAddress
        {
            get { return this.serverEndPoint.Address; }
        }

        public event EventHandler<EnipServicePhysicalEventArgs> Connected;
        public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;
        public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

        public void Connect()
        {
            // A connect already in progress is not started twice; otherwise each call creates a
            // new socket.
            if (this.connecting)
            {
                return;
            }
            this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            this.client.Blocking = false;

            try
            {
                this.connecting = true;
                this.client.BeginConnect(this.serverEndPoint, this.OnConnect, this.client);
                this.connectTimeOut.Start();
            }
            catch
            {
                this.connecting = false;
                ConnectionLost();
            }
        }
        public void Disconnect()
        {
            if (this.client == null)
            {
                return;
            }
            try
            {
                this.client.Close();
            }
            catch { }
        }

        /// <summary>
        /// Raises ConnectionFailed and then closes the socket.
        /// </summary>
        private void ConnectionLost()
        {
            if (this.ConnectionFailed != null)
            {
                this.ConnectionFailed(this, EnipServicePhysicalEventArgs.Empty);
            }
            Disconnect();
        }

        public void Resend()
        {
            if (this.LastPacketSent == null)
            {
                return;
            }
            this.Send(LastPacketSent);
        }

        public void Send(byte[] data)
        {
            // While disconnected, the packet is dropped rather than queued.
            if (this.client == null || !this.client.Connected)
            {
                return;
            }
            // LastPacketSent takes this packet only after OnSend completes, so Resend repeats the
            // last packet that actually went out.
            this.PacketToBeSent = data;
            client.SendBufferSize = data.Length;
            try
            {
                this.client.BeginSend(data, 0, data.Length, SocketFlags.None, this.OnSend, this.client);
            }
            catch { ConnectionLost(); }
        }

        private void StartAsyncReceive(Socket socket)
        {
            try
            {
                socket.BeginReceive(this.buffer, 0, this.buffer.Length, SocketFlags.None,
                OnReceive, socket);
            }
            catch { ConnectionLost(); }
        }

        private void OnConnect(IAsyncResult ar)
        {
            Socket s = (Socket)ar.AsyncState;
            // If the timer has already cleared connecting, a late success is closed rather than
            // reported.
            if (this.connecting)
            {
                this.connecting = false;
                this.connectTimeOut.Stop();
                // On success, Connected is raised before receiving starts.
                if (s.Connected)
                {
                    s.EndConnect(ar);
                    if (this.Connected != null)
                    {
                        this.Connected(this, EnipServicePhysicalEventArgs.Empty);
                    }
                    this.StartAsyncReceive(this.client);
                }
                else
                {
                    ConnectionLost();
                }
            }
            else if (s.Connected)
            {
                this.Disconnect();
            }
        }

        private void OnSend(IAsyncResult ar)
        {
            Socket s = (Socket)ar.AsyncState;
            try
            {
                if (s.Connected)
                {
                    s.EndSend(ar);
                    this.LastPacketSent = this.PacketToBeSent;
                }
            }
            catch { ConnectionLost(); }
        }

        private void OnReceive(IAsyncResult ar)
        {
            Socket s = (Socket)ar.AsyncState;
            if (s.Connected)
            {
                int readLength = 0;
                try
                {
                    readLength = s.EndReceive(ar);
                    // Nothing received means that the device closed the link.
                    if (readLength == 0)
                    {
                        ConnectionLost();
                    }
                }
                catch (SocketException)
                {
                    ConnectionLost();
                }
                // The chunk is copied out because the next receive reuses the shared buffer. After
                // a closed link or socket error, an empty chunk is still raised, and the transport
                // ignores it.
                byte[] tempBuffer = new byte[readLength];
                for (int i = 0; i < readLength; i++)
                {
                    tempBuffer[i] = this.buffer[i];
                }
                if (this.DataReceived != null)
                {
                    this.DataReceived(this, new EnipServicePhysicalEventArgs(tempBuffer));
                }
            }
            // The receive is re-armed only while the socket stays connected, so ConnectionLost
            // ends the loop.
            if (s.Connected)
            {
                this.StartAsyncReceive(s);
            }
        }

        #endregion

        public EnipServiceSocket(IPAddress ipAddress)
        {
            // The port is fixed at 2404, and the connect limit is 3 s, firing once per start.
            this.serverEndPoint = new System.Net.IPEndPoint(ipAddress, 2404);
            this.connectTimeOut.Interval = 3000;
            this.connectTimeOut.AutoReset = false;
            this.connectTimeOut.Elapsed += this.connectTimeOut_Elapsed;
        }

        private void connectTimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            // OnConnect has already handled the result.
            if (!this.connecting)
            {
                return;
            }
            this.connecting = false;
            if (client != null && client.Connected)
            {
                if (this.Connected != null)
                {
                    this.Connected(this, EnipServicePhysicalEventArgs.Empty);
                }
            }
            else
            {
                ConnectionLost();
            }
        }
    }
}

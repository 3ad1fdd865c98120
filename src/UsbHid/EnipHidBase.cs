/*
 * Frames messages for ENIP devices over a USB HID link. Connect opens the Hid, checks its vendor
 * and product ids, then queries the serial number and current mode through single-report service
 * requests. Send splits a payload across output reports and ReadReport joins input reports back
 * together. Each report starts with a report id byte, then a packet index byte; the first packet
 * also carries a two-byte length. Write and Read retry failed transfers through one shared failure
 * counter.
 */
using System;

namespace UsbHid
{
    using Ied.Protocols;

    public abstract class EnipHidBase : IDisposable
    {
        #region Constants
        private const int EnipVendorId = 0x265E;

        private const byte ReportOutput = 0x01;
        private const byte ReportInput = 0x02;
        private const byte ServiceCommand = 0xFF;

        /// <summary>
        /// Sent only after the ForceRearrival request code, as two bytes in machine byte order.
        /// </summary>
        private const ushort Secret = 0x5345;

        /// <summary>
        /// Milliseconds handed to each hid.Write and hid.Read call.
        /// </summary>
        private const int Timeout = 2500;
        #endregion

        #region Enums
        protected enum ServiceRequest : byte
        {
            None = 0x00,
            GetSerialNumber = 0x01,
            GetCurrentMode = 0x02,
            ExitBootMode = 0x03,
            ForceRearrival = 0x04
        }

        protected enum Mode
        {
            Boot = 0x55,
            Operation = 0xAA
        }
        #endregion

        #region Fields
        private string name;
        private Hid hid;
        /// <summary>
        /// Counts consecutive failed attempts across both Write and Read. A success resets it, and
        /// so does the throw when the limit is passed.
        /// </summary>
        private int failures = 0;
        /// <summary>
        /// Expected packet index of the next input report, restarted at zero by every ReadReport.
        /// </summary>
        private int packetIndex = 0;
        private bool async = true;
        #endregion

        #region Properties

        public string Path
        {
            get { return hid.Path; }
            set { hid.Path = value; }
        }

        public string Name
        {
            get { return name; }
        }

        public EnipHidModel Model
        {
            // Reads -1 when the path could not be parsed and the device is not open.
            get { return (EnipHidModel)hid.ProductId; }
        }

        public ulong SerialNumber
        {
            get;
            private set;
        }

        public bool IsConnected
        {
            get;
            private set;
        }

        public bool IsAsync
        {
            get { return async; }
            // Only settable while closed, because Connect passes this flag to hid.Open.
            set
            {
                if (hid.IsOpen)
                {
                    throw new InvalidOperationException("Stream is already open");
                }
                async = value;
            }
        }

        public ulong BytesWritten
        {
            get { return hid.BytesWritten; }
        }

        public ulong BytesReceived
        {
            get { return hid.BytesReceived; }
        }
        #endregion

        #region Constructor
        public EnipHidBase()
        {
            hid = new Hid();
        }

        public EnipHidBase(string path)
            : this()
        {
            Path = path;
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// May be overriden to add custom tear down code in subclasses
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            hid.Dispose();
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return string.Format("{0} №{1}", 
                string.IsNullOrEmpty(Name) ? "ЭНИП" : Name, 
                SerialNumber);
        }

        /// <summary>
        /// Opens the HID device and identifies the ENIP behind it
        /// </summary>
        public virtual bool Connect()
        {
            bool result = false;
            // Cleared first so that an exception thrown by Open or a service request leaves the
            // property false.
            IsConnected = false;
            
            hid.Open(async);

            if (Recognize(hid))
            {
                name = GetDisplayName(hid.ProductName);
                SerialNumber = GetSerialNumber();
                // False when the device was in boot mode; the exit request has been sent, but this
                // call still reports no connection.
                result = EnsureBootModeExited();                
            }
            IsConnected = result;
            return result;
        }

        /// <summary>
        /// Closes the HID device
        /// </summary>
        public void Disconnect()
        {
            IsConnected = false;
            if (hid.IsOpen)
            {
                hid.Close();
            }
        }

        protected void Send(IRequestBuilder requestBuilder)
        {
            Send(requestBuilder.GetBytes());
        }

        /// <summary>
        /// Example with 65-byte output reports and a 100-byte payload. Packet 0 uses 4 header bytes
        /// and carries 61 data bytes. Packet 1 uses 2 header bytes and carries the remaining 39. An
        /// empty payload still sends one report with length 0.
        /// </summary>
        protected void Send(byte[] bytes)
        {
            bool complete = false;
            int totalBytesWritten = 0;
            int packet = 0;

            while (!complete)
            {
                byte[] output = new byte[hid.OutputReportByteLength];
                int index = 0;
                output[index++] = ReportOutput;
                // The index is cast to a byte, so it wraps after 255.
                output[index++] = (byte)packet;

                if (packet == 0)
                {
                    // The full payload length appears only in packet 0; later packets carry data
                    // right after the index.
                    BitConverter.GetBytes((ushort)bytes.Length).CopyTo(output, index);
                    index += 2;
                }                
                
                int lengthToWrite = Math.Min(output.Length - index, bytes.Length - totalBytesWritten);
                Array.Copy(bytes, totalBytesWritten, output, index, lengthToWrite);
                Write(output);

                packet++;
                totalBytesWritten += lengthToWrite;
                complete = (totalBytesWritten == bytes.Length);
            }
        }

        /// <summary>
        /// Builds one report: output id, ServiceCommand in place of the packet index, then the
        /// request code.
        /// </summary>
        protected void Send(ServiceRequest request)
        {
            if (!hid.IsOpen)
            {
                throw new InvalidOperationException();
            }

            byte[] output = new byte[hid.OutputReportByteLength];
            int index = 0;

            output[index++] = ReportOutput;
            output[index++] = ServiceCommand;
            output[index++] = (byte)request;

            if (request == ServiceRequest.ForceRearrival)
            {
                BitConverter.GetBytes(Secret).CopyTo(output, index);
                index += 2;
            }
            Write(output);
        }

        protected byte[] ReadReport()
        {
            if (!hid.IsOpen)
            {
                throw new InvalidOperationException();
            }
            bool complete = false;
            int bytesRead = 0;
            packetIndex = 0;
            byte[] result = null;

            while (!complete)
            {
                byte[] input = Read();
                int index = 0;
                // Any report with the wrong id or an out-of-order index aborts the whole message.
                if (input[index++] != ReportInput || input[index++] != packetIndex)
                {
                    // In async mode this discards incoming reports until Read gives up with its
                    // own HidException, which then reaches the caller.
                    while (hid.IsAsync)
                    {
                        Read();
                    }
                    throw new HidException("Write operation timed out");
                }

                if (result == null)
                {
                    // Only the low byte of the two-byte length sizes the result, and index skips
                    // both bytes. A zero length completes after the first report with an empty
                    // array.
                    result = new byte[input[index]];
                    index += 2;
                }

                int lengthToRead = Math.Min(input.Length - index, result.Length - bytesRead);
                Array.Copy(input, index, result, bytesRead, lengthToRead);
                packetIndex++;
                bytesRead += lengthToRead;
                complete = (bytesRead == result.Length);
            }
            return result;
        }
        #endregion

        #region Private Methods
        private bool EnsureBootModeExited()
        {
            // The reply is read raw with Read, not ReadReport, so byte 3 is the first byte after
            // the id, index and request fields.
            Send(ServiceRequest.GetCurrentMode);

            if (Read()[3] == (byte)Mode.Boot)
            {
                Send(ServiceRequest.ExitBootMode);
                return false;
            }

            return true;
        }

        private ulong GetSerialNumber()
        {
            Send(ServiceRequest.GetSerialNumber);
            // Eight bytes from offset 3 of the raw reply, in machine byte order.
            return BitConverter.ToUInt64(Read(), 3);
        }

        /// <summary>
        /// Retries by recursion. Three failed attempts bring failures to 3, and the fourth call
        /// resets the counter and throws. hid.Write may also throw IOException on its own.
        /// </summary>
        private void Write(byte[] report)
        {
            if (failures > 2)
            {
                failures = 0;
                throw new HidException("Write operation timed out");
            }
            
            // пытаем записать в контроллер
            if (!hid.Write(report, Timeout))
            {
                failures++;
                this.Write(report);
            }            
            failures = 0;
        }

        /// <summary>
        /// Same retry scheme as Write, sharing the same counter.
        /// </summary>
        private byte[] Read()
        {
            if (failures > 2)
            {
                failures = 0;
                throw new HidException("Read operation timed out");
            }

            byte[] input;
            // пытаем прочитать с контроллер
            if (!hid.Read(out input, Timeout))
            {
                failures++;
                return this.Read();
            }
            failures = 0;
            return input;
        }

        /// <summary>
        /// Uses non-short-circuit &amp; so both ids are always checked.
        /// </summary>
        private bool Recognize(Hid hid)
        {
            bool recognized = true;
            return recognized
                & RecognizeVendorId(hid.VendorId)
                & RecognizeProductId(hid.ProductId);
        }

        private bool RecognizeVendorId(int vendorId)
        {
            // A zero id is accepted as well. ProductId comes from the path until the device is
            // opened, and a path that fails to parse gives 0.
            return vendorId == EnipVendorId || vendorId == 0;
        }

        private bool RecognizeProductId(int productId)
        {
            EnipHidModel model = (EnipHidModel)productId;
            return model == 0 || model == EnipHidModel.SchM120;
        }

        /// <summary>
        /// An unknown product name yields null; ToString then falls back to the generic ENIP label.
        /// </summary>
        private string GetDisplayName(string productName)
        {
            string name = null;
            switch (productName)
            {
                case "ENIP-2 (V1)":
                    name = "ЭНИП-2";
                    break;
                case "ENIP-2 (V2)":
                    name = "ЭНИП-2 (v.2)";
                    break;
                case "SHM120":
                case "CHM120":
                    name = "ЩМ-120";
                    break;
            }            
            return name;
        }
        #endregion
    }
}

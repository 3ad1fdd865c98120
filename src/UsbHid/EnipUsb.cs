namespace UsbHid
{
    /// <summary>
    /// USB-устройство для связи с модулями ЭНИП и ЩМ-120
    /// </summary>
    public class EnipUsb : EnipHidBase
    {
        public EnipUsb() : base() { }
        public EnipUsb(string path) : base(path) { }

        /// <summary>
        /// Makes the base class's packetised protocol Send public. Service requests stay protected.
        /// </summary>
        public void Send(byte[] bytes)
        {
            base.Send(bytes);
        }

        public byte[] Read()
        {
            return base.ReadReport();
        }
    }
}

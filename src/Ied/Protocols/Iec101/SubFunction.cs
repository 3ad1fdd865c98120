/*
 * Subfunction codes, stored as 16-bit values in bytes 6 and 7 of an Asdu header. The members are
 * not in numeric order.
 */
namespace Ied.Protocols.Iec101
{
    /// <summary>
    /// Подфункция.
    /// </summary>
    public enum SubFunction
    {
        None = 0x00,
        AllowWrite = 0x09,
        GetDateTime = 0x08,
        GetModelName = 0x0f,
        SetDateTime = 0x0d,
        ReadSerialNumber = 0x01,
        ReadInfo = 0x02,
        ReadConfiguration = 0x03,
        WriteInfo = 0x04,
        ClearMemory = 0x05,
        WriteConfiguration = 0x06,
        ResetController = 0x07,
        RequestErrorCode = 0x0a,
        RevertToModbus = 0x0b,
    }
}

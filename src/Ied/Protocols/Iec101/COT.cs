namespace Ied.Protocols.Iec101
{
    /// <summary>
    /// Причина передачи.
    /// </summary>
    public enum COT
    {
        None = 0x0A,
        InServerConfiguration = 0x0B,
        InMasterConfiguration = 0x08,
        InServerWork = 0x07,
        InMasterWork = 0x70,
    }
}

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
    }
}

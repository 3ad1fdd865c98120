namespace Ied.Protocols.Iec101
{
    /// <summary>
    /// Причина передачи.
    /// Sporadic...ActivationTerminate - коды МЭК 60870-5-101; Error - отрицательное
    /// подтверждение активации (бит P/N). Прежние члены сохранены со своими значениями, три из них
    /// совпадают с кодами стандарта: InServerWork = 7, InMasterConfiguration = 8, None = 10.
    /// </summary>
    public enum COT
    {
        Sporadic = 0x03,
        RequestOrAnswer = 0x05,
        Activation = 0x06,
        ActivationConfirm = 0x07,
        Deactivation = 0x08,
        ActivationTerminate = 0x0A,
        Error = 0x47,
        None = 0x0A,
        InServerConfiguration = 0x0B,
        InMasterConfiguration = 0x08,
        InServerWork = 0x07,
        InMasterWork = 0x70,
    }
}

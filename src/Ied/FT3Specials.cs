/*
 * Plain holder of four independently settable options; nothing here validates their values or
 * links them to one another.
 */
namespace Ied
{
  public class FT3Specials
  {
    public const int Count = 3;
    
    public MeasurementMaskOrder MeasurementMaskOrder { get; set; }

    /// <summary>
    /// Stored as one byte, so it holds values from 0 to 255.
    /// </summary>
    public byte FixationPeriod { get; set; }

    public SynchronizationPort SynchronizationPort { get; set; }

    public DiscreteInput2Activation DiscreteInput2Activation { get; set; }
  }
}

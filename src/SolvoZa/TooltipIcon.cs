namespace SolvoZa
{
	/// <summary>
	/// The icon before a balloon's title. The values are those of ToolTipIcon.
	/// </summary>
	public enum TooltipIcon
	{
		None,
		Info,
		Warning,
		Error
	}
}

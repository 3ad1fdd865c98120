namespace SolvoZa
{
	/// <summary>
	/// The corner of the parent control that the balloon's stem points at.
	/// </summary>
	public enum BalloonAlignment
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}

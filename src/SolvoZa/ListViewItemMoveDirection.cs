namespace SolvoZa
{
	public enum ListViewItemMoveDirection
	{
		/// <summary>
		/// Up is 0, the default value of a field of this type.
		/// </summary>
		Up,
		Down
	}
}

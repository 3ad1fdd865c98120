namespace SolvoZa
{
	public enum ListViewItemAction
	{
		/// <summary>
		/// Move is 0, the default value of a field of this type.
		/// </summary>
		Move,
		Copy
	}
}

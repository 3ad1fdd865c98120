using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolvoZa
{
	/// <summary>
	/// Read-only view of a list that its owner keeps changing; the view follows every change.
	/// </summary>
	public class ReadOnlyList<T> : ReadOnlyCollection<T>
	{
		public ReadOnlyList(List<T> list)
			: base(list)
		{
		}
	}
}

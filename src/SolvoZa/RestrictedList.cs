using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolvoZa
{
	/// <summary>
	/// Read-only view of a list whose owner alone changes it, through its own methods that keep
	/// the owner's limits.
	/// </summary>
	public class RestrictedList<T> : ReadOnlyCollection<T>
	{
		public RestrictedList(IList<T> list)
			: base(list)
		{
		}
	}
}

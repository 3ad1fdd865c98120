using System;

namespace Ied {
	/// <summary>
	/// Тип измерений: быстрые или медленные, фиксированные или нет. Fixed - отдельный бит, он
	/// установлен в FixedFast и FixedSlow. Имена членов записываются в XML.
	/// </summary>
	[Flags]
	public enum MeasurementType {
		None = 0,
		Fast = 1,
		Slow = 2,
		Fixed = 4,
		FixedFast = Fixed | Fast,
		FixedSlow = Fixed | Slow
	}
}

/*
 * Describes one PhysicalMeaning value with a display name, short name and unit; only this assembly
 * can create one, and its values are fixed once set.
 */
namespace Ied {
	public class PhysicalMeaningDefinition {
		public PhysicalMeaning PhysicalMeaning { get; private set; }
		public string Name { get; private set; }
		public string ShortName { get; private set; }
		public string Unit { get; private set; }

		internal PhysicalMeaningDefinition(PhysicalMeaning physicalMeaning, string name, string shortName, string unit) {
			PhysicalMeaning = physicalMeaning;
			Name = name;
			ShortName = shortName;
			Unit = unit;
		}
	}
}

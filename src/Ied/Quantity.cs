/*
 * Pairs a value with its QuantityDefinition, which supplies the value's type and physical meaning.
 * DisplayValue formats the value for display, and the operators compare two quantities by physical
 * meaning and value.
 */
using System;

namespace Ied {
	public class Quantity {
		public QuantityDefinition Definition { get; private set; }
		public object Value { get; set; }
		public Type ValueType {
			get {
				return Definition.ValueType;
			}
		}
		/// <summary>
		/// Returns "—" for a null value, a NaN float, a default DateTime, or any type other than
		/// float, DateTime and bool. Times use two-digit years, with milliseconds only for
		/// TimeStampWMilliseconds.
		/// </summary>
		public string DisplayValue {
			get {
				if (Value != null) {
					if (ValueType == typeof(float) && !float.IsNaN((float)Value)) {
						return Value.ToString();
					} else if (ValueType == typeof(DateTime) && ((DateTime)Value) != default(DateTime)) {
						if (Definition.PhysicalMeaning == PhysicalMeaning.TimeStampWMilliseconds) {
							return ((DateTime)Value).ToString("dd.MM.yy HH:mm:ss.fff");
						} else {
							return ((DateTime)Value).ToString("dd.MM.yy HH:mm:ss");
						}
					} else if (ValueType == typeof(bool)) {
						return Value.ToString();
					}
				}
				return "—";
			}
		}
		
		public Quantity(QuantityDefinition definition) {
			Definition = definition;
			
			// DateTime quantities start at default(DateTime), which DisplayValue shows as "—".
			if (ValueType == typeof(DateTime)) {
				Value = default(DateTime);
			}
		}
		
		/// <summary>
		/// Equals and GetHashCode keep reference identity, so two distinct quantities can be == yet
		/// not Equals.
		/// </summary>
		public override bool Equals(object obj) {
			return base.Equals(obj);
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Compares boxed Values with Equals, so two equal boxed floats compare equal; null operands
		/// throw.
		/// </summary>
		public static bool operator ==(Quantity p1, Quantity p2) {
			return p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning && Equals(p1.Value, p2.Value);
		}
		
		/// <summary>
		/// Unlike ==, this tolerates null: it is true when exactly one side is null and false when
		/// both are. When the physical meanings differ, both == and != return false.
		/// </summary>
		public static bool operator !=(Quantity p1, Quantity p2) {
			return (!ReferenceEquals(p1, null) && !ReferenceEquals(p2, null) && p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning && !Equals(p1.Value, p2.Value))
				|| (ReferenceEquals(p1, null) != ReferenceEquals(p2, null));
		}
		
		/// <summary>
		/// Unboxes both values as float, so only float quantities can be compared. Different
		/// meanings or NaN give false.
		/// </summary>
		public static bool operator >(Quantity p1, Quantity p2) {
			return p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning && (float)p1.Value > (float)p2.Value;
		}
		
		public static bool operator <(Quantity p1, Quantity p2) {
			return p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning && (float)p1.Value < (float)p2.Value;
		}
	}
}

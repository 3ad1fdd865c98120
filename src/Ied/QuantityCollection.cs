/*
 * Base for groups of Quantity values that exposes them as an indexed, enumerable list and can
 * scale or round every Single-typed value in place.
 */
using System;
using System.Collections.Generic;

namespace Ied
{
   public abstract class QuantityCollection : IEnumerable<Quantity>
   {
      protected IList<Quantity> items;

      public Int32 Count
      {
         get { return items.Count; }
      }

      public Quantity this[Int32 index]
      {
         get { return items[index]; }
         set { items[index] = value; }
      }

      /// <summary>
      /// Changes only quantities whose ValueType is Single and whose Value is set. For example,
      /// 2300 with multiplier 0.1 becomes 230.
      /// </summary>
      public void NormalizeValues(Single multiplier)
      {
         foreach (Quantity quantity in items)
            if (quantity.ValueType == typeof(Single) && quantity.Value != null)
            {
               quantity.Value = (Single) quantity.Value * multiplier;
            }
      }

      /// <summary>
      /// Applies the same filter as NormalizeValues, so non-Single and unset values are left
      /// untouched.
      /// </summary>
      public void RoundValues(Int32 decimals)
      {
         foreach (Quantity quantity in items)
            if (quantity.ValueType == typeof(Single) && quantity.Value != null)
            {
               quantity.Value = (Single) Math.Round((Single) quantity.Value, decimals);
            }
      }

      IEnumerator<Quantity> IEnumerable<Quantity>.GetEnumerator()
      {
         return items.GetEnumerator();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return items.GetEnumerator();
      }
   }
}

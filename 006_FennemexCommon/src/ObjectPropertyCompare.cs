/*
 * Compares two objects by one named property for sorting, putting null values first and falling
 * back to text comparison for values that are not IComparable; descending negates the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class ObjectPropertyCompare<T> : IComparer<T>
    {
        private PropertyDescriptor property;
        private ListSortDirection direction;

        public ObjectPropertyCompare(PropertyDescriptor property, ListSortDirection direction)
        {
            this.property = property;
            this.direction = direction;
        }

        public int Compare(T x, T y)
        {
            // Each value is read by reflection on that object's runtime type using only the
            // descriptor's name, not through the descriptor itself.
            var valX = x.GetType().GetProperty(property.Name).GetValue(x, null);
            var valY = y.GetType().GetProperty(property.Name).GetValue(y, null);
            int iResult;
            if (valX == null && valY == null) iResult = 0;
            else if (valX == null) iResult = -1;
            else if (valY == null) iResult = 1;
            else
            {
                if (valX is IComparable)
                {
                    iResult = (valX as IComparable).CompareTo(valY);
                }
                else
                {
                    // Equal values give 0 without formatting; otherwise their ToString texts
                    // decide the order.
                    if (valX.Equals(valY)) iResult = 0;
                    else iResult = valX.ToString().CompareTo(valY.ToString());
                }
            }

            if (this.direction == ListSortDirection.Ascending) return iResult;
            else return iResult * -1;
        }
    }
}

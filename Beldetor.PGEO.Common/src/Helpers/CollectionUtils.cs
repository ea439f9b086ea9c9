/*
 * Small helpers that inspect or edit untyped IList instances in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class CollectionUtils
    {
        // DEPRECATO
        public static void MoveToNext(IList list, int position)
        {
            // Recursion walks to the end, appends a copy of the last item, then shifts each item
            // one slot right on the way back; for [a,b,c] and position 1 the list becomes
            // [a,a,b,c].
            if (position < list.Count)
                MoveToNext(list, position + 1);
            else
                list.Add(list[position - 1]);

            list[position] = list[position - 1];
        }
        // FINE DEPRECATO
        public static bool ListContainsNotValueAtPosition(IList list, string newValue, int position)
        {
            bool result = true;
            // Out-of-range positions count as not holding the value and return true.
            if (position >= 0 && position < list.Count && list[position].Equals(newValue))
                result = false;

            return result;
        }

        public static void RemoveEmptyStrings(IList list)
        {
            // Indexes are collected first and removed from the highest down so lower indexes stay
            // valid; elements must be non-null since each goes through ToString.
            List<int> indexes = new List<int>();
            // mark indexes to remove
            for (int i =0 ;i < list.Count ; i++)
            {
                if (string.IsNullOrEmpty(list[i].ToString().Trim()) )
                {
                    indexes.Add(i);
                }
            }
            // remove
            for (int j = indexes.Count - 1; j >= 0; j--)
            {
                list.RemoveAt(indexes[j]);
            }
        }

    }
}

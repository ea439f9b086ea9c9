using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>A BindingList that a bound grid can sort by any property.</summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        bool isSorted;
        ListSortDirection direction;
        PropertyDescriptor property;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return isSorted; } }
        protected override ListSortDirection SortDirectionCore { get { return direction; } }
        protected override PropertyDescriptor SortPropertyCore { get { return property; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection dir)
        {
            int sign = dir == ListSortDirection.Ascending ? 1 : -1;
            ((List<T>)Items).Sort((a, b) => sign * Comparer.Default.Compare(prop.GetValue(a), prop.GetValue(b)));
            property = prop;
            direction = dir;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
        }
    }
}

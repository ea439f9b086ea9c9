/*
 * Delegate type for finding parent records of a child: it receives the child, a filter expression,
 * sort expressions and a parent list, and returns a list of parents.
 */
using System.Collections.Generic;

using Beldetor.Base.DataFiltering;

namespace Beldetor.Base.BusinessLogic
{
    public delegate System.Collections.Generic.IList<TParent> Lookup<TParent, TChild>(TChild child,
                                                                                      FilterExpression filterExpression,
                                                                                      IEnumerable<SortingExpression> sortingExpression,
                                                                                      IList<TParent> list);
}

/*
 * Comparison kinds for data filters: equality, ordering, pattern and substring tests, most with a
 * negated counterpart.
 */
namespace Beldetor.Base.DataFiltering
{
    public enum FilterOperator : byte
    {
        Equals,
        NotEquals,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo,
        Like,
        Match,
        NotLike,
        DoesNotMatch,
        StartsWith,
        DoesNotStartWith,
        EndsWith,
        DoesNotEndWith,
        Contains,
        DoesNotContain
    }
}

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// The IgnoreCase members are meant for string operands; the rest also suit ordered values.
    /// </summary>
    public enum CompareOperator : byte
    {
        Equal,
        GreaterThan,
        GreaterThanEqual,
        LessThan,
        LessThanEqual,
        NotEqual,
        EqualIgnoreCase,
        NotEqualIgnoreCase,
        HigherThan // own value: the name is part of resource keys; compares as GreaterThan
    }
}

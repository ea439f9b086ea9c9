namespace Beldetor.Base.DataAccess.Exceptions
{
    /// <summary>A query expected to give at most one record gave more.</summary>
    public class ResultSetExceedsExpectedSizeException : DataAccessException
    {
        public ResultSetExceedsExpectedSizeException()
            : base("The result set has more records than expected!") { }
    }
}

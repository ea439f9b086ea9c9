namespace Beldetor.Base.DataAccess
{
    /// <summary>Marks data-access classes and their interfaces (resolved through the DAO agent).</summary>
    public interface IDataAccess
    {
    }
}

namespace Beldetor.Base.BusinessLogic
{
    /// <summary>Marks business-logic classes and their interfaces (resolved through the agent).</summary>
    public interface IBusinessLogic
    {
    }
}

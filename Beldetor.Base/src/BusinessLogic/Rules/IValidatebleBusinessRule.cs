/*
 * Business rule that can check an entity and report pass or fail.
 */
namespace Beldetor.Base.BusinessLogic.Rules
{
    public interface IValidatebleBusinessRule : IBusinessRule
    {
        bool Validate(object entity);
    }
}

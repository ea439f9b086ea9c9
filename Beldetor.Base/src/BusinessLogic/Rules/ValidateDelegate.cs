/*
 * Check that returns true when an item passes validation.
 */
namespace Beldetor.Base.BusinessLogic.Rules
{
    public delegate bool ValidateDelegate(object item);
}

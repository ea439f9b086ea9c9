/*
 * Extends IDataErrorInfo with per-property error storage: set and read errors, list the properties
 * in error, and ask whether any exist.
 */
namespace Beldetor.Base.Entities
{
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface IExtendedDataErrorInfo : IDataErrorInfo
    {
        bool HasErrors();
        IList<string> GetPropertiesInError();
        void SetPropertyError(string property, string value);
        string GetPropertyError(string property);
    }
}

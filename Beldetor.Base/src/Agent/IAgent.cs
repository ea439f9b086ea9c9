/*
 * Resolves service instances by type, either generically or by a Type value, optionally narrowed
 * by an extra key.
 */
namespace Beldetor.Base.Agent
{
    using System;

    public interface IAgent
    {
        TInterface Get<TInterface>();

        object Get(Type requestedType);

        TInterface Get<TInterface>(string additionalKey);

        object Get(Type requestedType, string additionalKey);
    }
}

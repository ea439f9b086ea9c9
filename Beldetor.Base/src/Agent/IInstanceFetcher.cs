/*
 * Pluggable source of an instance for a requested type and optional extra key.
 */
namespace Beldetor.Base.Agent
{
    using System;

    public interface IInstanceFetcher
    {
        object Get(Type requestedType, string additionalKey);
    }
}

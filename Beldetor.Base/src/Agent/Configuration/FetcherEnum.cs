/*
 * Ways of obtaining instances: one shared instance, a new instance each time, or custom.
 */
namespace Beldetor.Base.Agent.Configuration
{
    public enum FetcherEnum : byte
    {
        Singleton,
        NewInstance,
        Custom,
    }
}

/*
 * Contract for identity and access queries. AuthenticationServiceClient implements it, and there
 * ignoreCache true skips the cache lookup but still stores the fresh result for later calls.
 */
using System;
using Beldetor.Authentication.Entities;
namespace Beldetor.Authentication
{
    public interface IAuthenticationProvider
    {
        BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid);
        BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid,
                Boolean ignoreCache);
        Boolean IsStrongAuthenticated();
        Boolean IsStrongAuthenticated(Boolean ignoreCache);
        Boolean HasAccessToService(string serviceInstanceUid);
        Boolean HasAccessToService(string serviceInstanceUid, Boolean ignoreCache);
    }
}

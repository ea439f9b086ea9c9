/*
 * A provider that returns whatever values a test has set, ignoring the service uid and the
 * ignorecache flag. AuthenticationConfigurationSection keeps one provider in a static field, so
 * values set on that instance apply to every later request.
 */
using Beldetor.Authentication.Entities;

namespace Beldetor.Authentication
{
    /// <summary>
    /// This class can be used for testing inside Visual Studio
    /// </summary>
    public class TestAuthenticationProvider : IAuthenticationProvider
    {
        private BeldetorPrincipal currentPrincipal;
        bool isStrongAuthenticated;
        /// <summary>
        /// The defaults are: access granted, not strong authenticated, and no principal.
        /// GetCurrentPrincipal therefore returns null until SetCurrentPrincipal is called.
        /// </summary>
        bool hasAccessToService = true;

        public void SetCurrentPrincipal(BeldetorPrincipal principal)
        {
            this.currentPrincipal = principal;
        }

        public void SetIsStrongAuthenticated(bool value)
        {
            this.isStrongAuthenticated = value;
        }

        public void SetHasAccessToService(bool value)
        {
            this.hasAccessToService = value;
        }

        /// <summary>
        /// The overloads that take ignorecache only forward, because there is no cache to bypass.
        /// </summary>
        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid, bool ignorecache)
        {
            return GetCurrentPrincipal(serviceInstanceUid);
        }

        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid)
        {
            return currentPrincipal;
        }

        public bool IsStrongAuthenticated(bool ignorecache)
        {
            return IsStrongAuthenticated();
        }

        public bool IsStrongAuthenticated()
        {
            return isStrongAuthenticated;
        }

        public bool HasAccessToService(string serviceInstanceUid, bool ignorecache)
        {
            return HasAccessToService(serviceInstanceUid);
        }

        public bool HasAccessToService(string serviceInstanceUid)
        {
            return this.hasAccessToService;
        }
    }
}

/*
 * A provider for local testing that picks one of several prepared principals per request from the
 * Principal-ID cookie. Tests fill Principals with CompletePrincipal entries, each bundling a
 * principal with its strong-authentication and access answers. Every method looks up the entry for
 * the current cookie and ignores the service uid and the cache flag.
 */
using System;
using System.Collections.Generic;
using System.Web;

using Beldetor.Authentication.Entities;

namespace Beldetor.Authentication.Web
{
    /// <summary>
    /// This class can be used for testing inside Visual Studio.
    /// The principal is chosen by the index stored in the "Principal-ID" cookie.
    /// </summary>
    public class TestAuthenticationProvider : IAuthenticationProvider
    {
        private List<CompletePrincipal> principals = new List<CompletePrincipal>();

        /// <summary>
        /// Returns the live list, not a copy, so callers add entries to it directly. An entry's
        /// position is the number the cookie must hold.
        /// </summary>
        public List<CompletePrincipal> Principals
        {
            get { return principals; }
        }

        private CompletePrincipal GetCompletePrincipal()
        {
            try
            {
                // The cookie value is parsed as a zero-based index, so cookie value 1 selects the
                // second entry.
                return principals[Int32.Parse(HttpContext.Current.Request.Cookies["Principal-ID"].Value)];
            }
            catch (Exception)
            {
                // Any failure counts as no principal, such as a missing cookie, a non-numeric
                // value or an index past the end of the list.
                return null;
            }
        }

        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid, bool ignoreCache)
        {
            return GetCurrentPrincipal(serviceInstanceUid);
        }

        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid)
        {
            CompletePrincipal principal = GetCompletePrincipal();
            if (principal != null)
                return principal.BeldetorPrincipal;
            else
                return null;
        }

        public bool IsStrongAuthenticated(bool ignoreCache)
        {
            return IsStrongAuthenticated();
        }

        public bool IsStrongAuthenticated()
        {
            CompletePrincipal principal = GetCompletePrincipal();
            return principal != null && principal.IsStrongAuthenticated;
        }

        public bool HasAccessToService(string serviceInstanceUid, bool ignoreCache)
        {
            return HasAccessToService(serviceInstanceUid);
        }

        public bool HasAccessToService(string serviceInstanceUid)
        {
            CompletePrincipal principal = GetCompletePrincipal();
            // Without a matching entry access is denied. With ThrowOnNoAccess set, the module
            // therefore throws for requests that lack the cookie.
            return principal != null && principal.HasAccessToService;
        }

        /// <summary>
        /// An immutable bundle of a principal and the two answers the provider returns for it,
        /// fixed at construction.
        /// </summary>
        public class CompletePrincipal
        {
            private BeldetorPrincipal principal;
            private bool isStrongAuthenticated;
            private bool hasAccessToService;

            public BeldetorPrincipal BeldetorPrincipal
            {
                get { return principal; }
            }

            public bool IsStrongAuthenticated
            {
                get { return isStrongAuthenticated; }
            }

            public bool HasAccessToService
            {
                get { return hasAccessToService; }
            }

            public CompletePrincipal(BeldetorPrincipal principal, bool isStrongAuthenticated, bool hasAccessToService)
            {
                this.principal = principal;
                this.isStrongAuthenticated = isStrongAuthenticated;
                this.hasAccessToService = hasAccessToService;
            }
        }
    }
}

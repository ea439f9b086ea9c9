/*
 * Implements IAuthenticationProvider as a caching front for the back-end SOAP proxy
 * AuthenticationService. Each query first looks in the ASP.NET cache of the current HttpContext,
 * falls back to a service call, then stores the answer with an absolute expiry read from
 * AuthenticationServiceClientConfigurationSection. Cache keys join a fixed prefix with the current
 * thread identity's Name, plus the service uid where one is passed, so cached answers are kept per
 * user name. Outside a web request HttpContext.Current is null, and then every call goes straight
 * to the service and nothing is cached.
 */
using System;
using System.Web;
using System.Threading;
using System.Security.Principal;
using System.Net;
using Beldetor.Authentication.Entities;
using Beldetor.Authentication.Configuration;
using Beldetor.Authentication.BackEnd;

namespace Beldetor.Authentication.AuthenticationServiceClient
{
    public class AuthenticationServiceClient: IAuthenticationProvider
    {
        #region Costruttore

        /// <summary>
        /// The proxy is built once per client instance and reused by every query. The URL comes
        /// from the configuration section, and DefaultCredentials sends the credentials of the
        /// current security context with each call.
        /// </summary>
        public AuthenticationServiceClient()
        {
            authService = new Beldetor.Authentication.BackEnd.AuthenticationService();
            authService.Url = AuthenticationServiceClientConfigurationSection.Get().AuthenticationServiceUrl;
            authService.Credentials = CredentialCache.DefaultCredentials;
            authService.Proxy = null;
        }

        #endregion

        
        #region Campi Privati

        private AuthenticationService authService;
        /// <summary>
        /// Keys are prefix, for principals and service access also the service's uid, plus the current
        /// thread identity's Name. With a BeldetorIdentity every
        /// weak user gets the Name "Weak User", so weak users share one cache entry.
        /// </summary>
        private const String principalPrefix = "188FF4B8-80D1-43b3-BD38-B74254EECD8B-Principal-";
        private const String isStrongAuthenticatedPrefix = "188FF4B8-80D1-43b3-BD38-B74254EECD8B-IsStrongAuthenticated-";
        private const String hasAccessToServicePrefix = "188FF4B8-80D1-43b3-BD38-B74254EECD8B-HasAccessToService-";
        #endregion

        
        #region IAuthenticationProvider Members

        /// <summary>
        /// Passing false means the cache is consulted first.
        /// </summary>
        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid)
        {
            return GetCurrentPrincipal(serviceInstanceUid, false);
        }

        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid, Boolean ignoreCache)
        {
            // prova a prenderlo dalla cache
            BeldetorPrincipal principal = null;
            // With ignoreCache true only the lookup is skipped; the fresh principal is still
            // stored below, and Cache.Insert replaces any existing entry, so a forced refresh also
            // updates what later callers read.
            if (!ignoreCache && HttpContext.Current != null)
            {
                // The key includes serviceInstanceUid, so principals for different services are
                // kept apart for the same user.
                principal = HttpContext.Current.Cache[principalPrefix + serviceInstanceUid + "-" + Thread.CurrentPrincipal.Identity.Name] as BeldetorPrincipal;
                if (principal != null)
                    return principal;
            }
            // altrimenti lo prende dal servizio
            principal = authService.GetCurrentPrincipal(serviceInstanceUid);
            // poi lo ripone in cache
            if (HttpContext.Current != null && principal != null)
            {
                // A null principal from the service is never stored, so a user with no principal
                // is asked for again on every call. The configuration section is read anew on each
                // store.
                AuthenticationServiceClientConfigurationSection conf = AuthenticationServiceClientConfigurationSection.Get();
                // A CachePrincipal of zero or less turns storage off. With 00:05:00, an entry
                // inserted at time T expires at T plus five minutes no matter how often it is
                // read, because sliding expiration is off.
                if (conf.CachePrincipal > TimeSpan.Zero)
                {
                    HttpContext.Current.Cache.Insert(principalPrefix + serviceInstanceUid + "-" + Thread.CurrentPrincipal.Identity.Name, principal, null,
                        DateTime.Now.Add(conf.CachePrincipal), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
            return principal;
        }

        public Boolean IsStrongAuthenticated()
        {
            return IsStrongAuthenticated(false);
        }

        /// <summary>
        /// The key holds no service uid, so one answer per user name is shared across all services.
        /// </summary>
        public Boolean IsStrongAuthenticated(Boolean ignoreCache)
        {
            Boolean result;
            
            // prova a prenderlo dalla cache
            if (!ignoreCache && HttpContext.Current != null)
            {
                Object objResult = HttpContext.Current.Cache[isStrongAuthenticatedPrefix + Thread.CurrentPrincipal.Identity.Name];
                // The result is stored boxed, so a false answer is cached just like a true one;
                // the type check ignores anything under this key that is not a Boolean.
                if (objResult != null && objResult is Boolean)
                    return (Boolean)objResult;
            }
            // altrimenti lo prende dal servizio
            result = authService.IsStrongAuthenticated();
            // poi lo ripone in cache
            if (HttpContext.Current != null)
            {
                AuthenticationServiceClientConfigurationSection conf = AuthenticationServiceClientConfigurationSection.Get();
                if (conf.CachePrincipal > TimeSpan.Zero)
                {
                    HttpContext.Current.Cache.Insert(isStrongAuthenticatedPrefix + Thread.CurrentPrincipal.Identity.Name, result, null,
                        DateTime.Now.Add(conf.CacheIsStrongAuthenticated), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
            return result;
        }

        public Boolean HasAccessToService(string serviceInstanceUid)
        {
            return HasAccessToService(serviceInstanceUid, false);
        }

        public Boolean HasAccessToService(string serviceInstanceUid, Boolean ignoreCache)
        {
            Boolean result;
            // The key is built once, so the lookup and the store below always use the same string,
            // giving one entry per service uid and user name.
            String cacheKey = hasAccessToServicePrefix + serviceInstanceUid + "-" + Thread.CurrentPrincipal.Identity.Name;

            // prova a prenderlo dalla cache
            if (!ignoreCache && HttpContext.Current != null)
            {
                Object objResult = HttpContext.Current.Cache[cacheKey];
                if (objResult != null && objResult is Boolean)
                    return (Boolean)objResult;
            }
            // altrimenti lo prende dal servizio
            result = authService.HasAccessToService(serviceInstanceUid);
            // poi lo ripone in cache
            if (HttpContext.Current != null)
            {
                AuthenticationServiceClientConfigurationSection conf = AuthenticationServiceClientConfigurationSection.Get();
                if (conf.CachePrincipal > TimeSpan.Zero)
                {
                    HttpContext.Current.Cache.Insert(cacheKey, result, null,
                        DateTime.Now.Add(conf.CacheHasAccessToService), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
            return result;
        }

        #endregion
    }
}

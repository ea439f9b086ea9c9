/*
 * Static shortcuts for the current request: the principal that AuthenticationModule stored in
 * HttpContext.User, its identity, and the configured provider.
 */
namespace Beldetor.Authentication.Web
{
    using System.Web;
    using System.Security.Principal;

    using Beldetor.Authentication.Entities;
    using Beldetor.Authentication.Configuration;
    
    /// <summary>
    /// Summary description for Authentication
    /// </summary>
    public static class Authentication
    {
        public static BeldetorIdentity CurrentIdentity
        {
            get
            {
                BeldetorPrincipal user = CurrentPrincipal;
                return user == null ? null : user.BeldetorIdentity;
            }
        }

        public static BeldetorPrincipal CurrentPrincipal
        {
            // The as-cast yields null when the request user is not a BeldetorPrincipal.
            get { return HttpContext.Current.User as BeldetorPrincipal; }
        }

        public static IAuthenticationProvider AuthenticationProvider
        {
            get
            {
                // Reads the section on every call, while the provider itself is cached by the
                // section.
                return AuthenticationConfigurationSection.Get().AuthenticationProvider;
            }
        }
    }
}

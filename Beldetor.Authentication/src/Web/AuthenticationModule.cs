/*
 * An HTTP module that runs on each AuthenticateRequest. It asks the configured provider whether
 * the request may use the configured service, then loads that service's principal into
 * HttpContext.User. Finally it switches the thread culture to the principal's preferred language.
 */
using System;
using System.Web;
using System.Web.Security;

using Beldetor.Authentication.Configuration;
using Beldetor.Authentication.Exceptions;
using System.Security.Principal;
using System.Threading;
using System.Globalization;


namespace Beldetor.Authentication.Web
{
    public class AuthenticationModule : IHttpModule
    {
        #region IHttpModule Member

        public void Dispose()
        { }

        public void Init(HttpApplication context)
        {
            context.AuthenticateRequest += new EventHandler(context_AuthenticateRequest);
        }

        #endregion

        private void context_AuthenticateRequest(object sender, EventArgs e)
        {
            // The access check throws only when access is denied and ThrowOnNoAccess is true. With
            // the flag false, the request continues and the principal is still loaded and set.
            AuthenticationConfigurationSection authenticationSection = AuthenticationConfigurationSection.Get();

            // has access?
            if (!authenticationSection.AuthenticationProvider.HasAccessToService(authenticationSection.ServiceInstanceUID) && authenticationSection.ThrowOnNoAccess)
                throw new NoAccessToServiceException(authenticationSection.ServiceInstanceUID, ((HttpApplication)sender).Context);

            // get and set current Principal for service
            Entities.BeldetorPrincipal principal = authenticationSection.AuthenticationProvider.GetCurrentPrincipal(authenticationSection.ServiceInstanceUID);

            ((HttpContext.Current)).User = (IPrincipal)principal;

            if (principal != null && !String.IsNullOrEmpty(principal.BeldetorIdentity.PreferredLanguage))
            {
                // The language is lowercased and expanded to a specific culture, for example DE
                // becomes de and then de-DE. Formatting and resource lookup then use a concrete
                // region.
                CultureInfo preferredCultureInfo = CultureInfo.CreateSpecificCulture(principal.BeldetorIdentity.PreferredLanguage.ToLower());
                Thread.CurrentThread.CurrentCulture = preferredCultureInfo;
                Thread.CurrentThread.CurrentUICulture = preferredCultureInfo;
            }
        }

    }
}

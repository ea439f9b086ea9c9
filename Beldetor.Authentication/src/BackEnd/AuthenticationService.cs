namespace Beldetor.Authentication.BackEnd {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using Beldetor.Authentication.Entities;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthenticationServiceSoap", Namespace="http://beldetor.it/IAM/Backend")]
    public partial class AuthenticationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetCurrentPrincipalOperationCompleted;

        private System.Threading.SendOrPostCallback IsStrongAuthenticatedOperationCompleted;

        private System.Threading.SendOrPostCallback HasAccessToServiceOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        public AuthenticationService() {
            this.Url = global::Beldetor.Authentication.Properties.Settings.Default.Beldetor_Authentication_AuthenticationService_AuthenticationService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        new public string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        new public bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetCurrentPrincipalCompletedEventHandler GetCurrentPrincipalCompleted;
        
        public event IsStrongAuthenticatedCompletedEventHandler IsStrongAuthenticatedCompleted;
        
        public event HasAccessToServiceCompletedEventHandler HasAccessToServiceCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://beldetor.it/IAM/Backend/GetCurrentPrincipal", RequestNamespace="http://beldetor.it/IAM/Backend", ResponseNamespace="http://beldetor.it/IAM/Backend", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BeldetorPrincipal GetCurrentPrincipal(string serviceInstanceUid) {
            object[] results = this.Invoke("GetCurrentPrincipal", new object[] {
                        serviceInstanceUid});
            return ((BeldetorPrincipal)(results[0]));
        }
        
        public void GetCurrentPrincipalAsync(string serviceInstanceUid) {
            this.GetCurrentPrincipalAsync(serviceInstanceUid, null);
        }
        
        public void GetCurrentPrincipalAsync(string serviceInstanceUid, object userState) {
            if ((this.GetCurrentPrincipalOperationCompleted == null)) {
                this.GetCurrentPrincipalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCurrentPrincipalOperationCompleted);
            }
            this.InvokeAsync("GetCurrentPrincipal", new object[] {
                        serviceInstanceUid}, this.GetCurrentPrincipalOperationCompleted, userState);
        }
        
        private void OnGetCurrentPrincipalOperationCompleted(object arg) {
            if ((this.GetCurrentPrincipalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCurrentPrincipalCompleted(this, new GetCurrentPrincipalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://beldetor.it/IAM/Backend/IsStrongAuthenticated", RequestNamespace="http://beldetor.it/IAM/Backend", ResponseNamespace="http://beldetor.it/IAM/Backend", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsStrongAuthenticated() {
            object[] results = this.Invoke("IsStrongAuthenticated", new object[0]);
            return ((bool)(results[0]));
        }
        
        public void IsStrongAuthenticatedAsync() {
            this.IsStrongAuthenticatedAsync(null);
        }
        
        public void IsStrongAuthenticatedAsync(object userState) {
            if ((this.IsStrongAuthenticatedOperationCompleted == null)) {
                this.IsStrongAuthenticatedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsStrongAuthenticatedOperationCompleted);
            }
            this.InvokeAsync("IsStrongAuthenticated", new object[0], this.IsStrongAuthenticatedOperationCompleted, userState);
        }
        
        private void OnIsStrongAuthenticatedOperationCompleted(object arg) {
            if ((this.IsStrongAuthenticatedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsStrongAuthenticatedCompleted(this, new IsStrongAuthenticatedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://beldetor.it/IAM/Backend/HasAccessToService", RequestNamespace="http://beldetor.it/IAM/Backend", ResponseNamespace="http://beldetor.it/IAM/Backend", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasAccessToService(string serviceInstanceUid) {
            object[] results = this.Invoke("HasAccessToService", new object[] {
                        serviceInstanceUid});
            return ((bool)(results[0]));
        }
        
        public void HasAccessToServiceAsync(string serviceInstanceUid) {
            this.HasAccessToServiceAsync(serviceInstanceUid, null);
        }
        
        public void HasAccessToServiceAsync(string serviceInstanceUid, object userState) {
            if ((this.HasAccessToServiceOperationCompleted == null)) {
                this.HasAccessToServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasAccessToServiceOperationCompleted);
            }
            this.InvokeAsync("HasAccessToService", new object[] {
                        serviceInstanceUid}, this.HasAccessToServiceOperationCompleted, userState);
        }
        
        private void OnHasAccessToServiceOperationCompleted(object arg) {
            if ((this.HasAccessToServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasAccessToServiceCompleted(this, new HasAccessToServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        new public void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetCurrentPrincipalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetCurrentPrincipalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public BeldetorPrincipal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BeldetorPrincipal)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IsStrongAuthenticatedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal IsStrongAuthenticatedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HasAccessToServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal HasAccessToServiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}

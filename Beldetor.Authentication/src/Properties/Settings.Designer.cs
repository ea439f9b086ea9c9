namespace Beldetor.Authentication.Properties {
    using System.Runtime.CompilerServices;
    using System.Diagnostics;
    
    
    /// <summary>
    ///   Strongly-typed application settings class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:1950/AuthenticationService.asmx")]
        public string Beldetor_Authentication_AuthenticationService_AuthenticationService {
            get {
                return ((string)(this["Beldetor_Authentication_AuthenticationService_AuthenticationService"]));
            }
        }
    }
}

namespace Beldetor.Authentication.BackEnd {
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void HasAccessToServiceCompletedEventHandler(object sender, HasAccessToServiceCompletedEventArgs e);
}

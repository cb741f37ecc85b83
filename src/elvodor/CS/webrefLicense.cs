#pragma warning disable 1591

namespace DotNetNuke.Modules.ElvoDor.com.lansaro.www {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void GetOrderInformationCompletedEventHandler(object sender, GetOrderInformationCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void GetActivationCodeCompletedEventHandler(object sender, GetActivationCodeCompletedEventArgs e);
}

#pragma warning restore 1591

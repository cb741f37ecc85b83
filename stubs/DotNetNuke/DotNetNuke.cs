// Stand-in for DotNetNuke (DNN), the host program that loads this module: not DNN itself,
// only the members the module calls, doing the same job in the plainest way.
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Xml;

namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : UserControl
    {
        public int ModuleId { get; set; }
        public int PortalId { get; set; }
        public int UserId { get; set; }

        public string ControlPath
        {
            get { return TemplateSourceDirectory + "/"; }
        }

        public string LocalResourceFile
        {
            get { return ControlPath + "App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath); }
        }
    }
}

namespace DotNetNuke.UI.UserControls
{
    public class LabelControl : UserControl
    {
        public string Text { get; set; }
    }
}

namespace DotNetNuke.Services.Exceptions
{
    public static class Exceptions
    {
        public static void ProcessModuleLoadException(Control ctrl, Exception exc)
        {
            // In this stub, the error is only shown as an encoded message above the control; DNN's
            // own method also writes the exception to its event log.
            ctrl.Controls.AddAt(0, new LiteralControl("<div class=\"NormalRed\">Error: " + HttpUtility.HtmlEncode(exc.Message) + "</div>"));
        }
    }
}

namespace DotNetNuke.Services.Localization
{
    public static class Localization
    {
        public static string GetString(string key, string resourceFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(HttpContext.Current.Server.MapPath(resourceFile + ".resx"));
            XmlNode value = doc.SelectSingleNode("/root/data[@name='" + key + ".Text']/value");
            return value == null ? string.Empty : value.InnerText;
        }
    }
}

namespace DotNetNuke.Common
{
    public static class Globals
    {
        public static string ApplicationPath
        {
            get { return HttpContext.Current.Request.ApplicationPath.TrimEnd('/'); }
        }
    }
}

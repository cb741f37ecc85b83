<%@ Page Language="C#" %>
<%-- Stand-in for DotNetNuke's host page: it does DNN's part and no more, loading the module's
     Edit control for module "mid" of portal 0, for user 1. --%>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        DotNetNuke.Entities.Modules.PortalModuleBase objModule = (DotNetNuke.Entities.Modules.PortalModuleBase)LoadControl("~/DesktopModules/Melleno_DynaLinks/Edit.ascx");
        objModule.ID = "ctrEdit";
        objModule.ModuleId = Convert.ToInt32(Request.QueryString["mid"]);
        objModule.PortalId = 0;
        objModule.UserId = 1;
        frmHost.Controls.Add(objModule);
    }
</script>
<!DOCTYPE html>
<html>
<head><title>DynaLinks - Edit</title></head>
<body>
    <form id="frmHost" runat="server"></form>
</body>
</html>

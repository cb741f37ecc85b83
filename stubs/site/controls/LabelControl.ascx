<%@ Control Language="C#" Inherits="DotNetNuke.UI.UserControls.LabelControl" %>
<%-- Stand-in for DotNetNuke's label control: shows its Text --%>
<span class="SubHead"><%= Text %></span>

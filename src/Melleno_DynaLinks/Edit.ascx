<%@ Control Language="C#" AutoEventWireup="false" Inherits="DotNetNuke.Modules.ElvoDor.Edit" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<table cellspacing="0" cellpadding="2" border="0" width="100%">
    <tr>
        <td class="SubHead" width="30"><asp:RadioButton ID="radReferencePage" runat="server" GroupName="Mode" AutoPostBack="True" OnCheckedChanged="radReferencePage_CheckedChanged" /></td>
        <td class="SubHead"><dnn:Label ID="lblReferencePage" runat="server" Text="Show the quick links of another page" /></td>
    </tr>
    <tr>
        <td></td>
        <td>
            <asp:DropDownList ID="ddlTabsReference" runat="server" CssClass="NormalTextBox" />
            <asp:LinkButton ID="cmdReferencedSave" runat="server" CssClass="CommandButton" Text="Save" OnClick="cmdReferencedSave_Click" />
            <br /><asp:Label ID="lblReferencedErrorMsg" runat="server" CssClass="ErrorMessage" />
        </td>
    </tr>
    <tr>
        <td class="SubHead"><asp:RadioButton ID="radCustomLinks" runat="server" GroupName="Mode" AutoPostBack="True" OnCheckedChanged="radCustomLinks_CheckedChanged" /></td>
        <td class="SubHead"><dnn:Label ID="lblCustomLinks" runat="server" Text="Custom quick links" /></td>
    </tr>
    <tr>
        <td></td>
        <td>
            <asp:PlaceHolder ID="plcCustomLinks" runat="server">
                <dnn:Label ID="lblCustomLinksTitle" runat="server" Text="Quick links" />
                <asp:Table ID="tblCustomLinks" runat="server" CellPadding="2" CellSpacing="0" />
                <asp:LinkButton ID="cmdAddNew" runat="server" CssClass="CommandButton" Text="Add New" OnClick="cmdAddNew_Click" />
                &nbsp;
                <asp:LinkButton ID="cmdCopyPage" runat="server" CssClass="CommandButton" Text="Copy Page" OnClick="cmdCopyPage_Click" />
                <asp:PlaceHolder ID="plcCopyWindow" runat="server" Visible="False">
                    <table cellspacing="0" cellpadding="2" border="0">
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblTabsCopy" runat="server" Text="Copy the quick links of" /></td>
                            <td>
                                <dnn:Label ID="lblCopyPage" runat="server" Text="Page:" />
                                <asp:DropDownList ID="ddlTabsCopy" runat="server" CssClass="NormalTextBox" />
                                <asp:LinkButton ID="cmdCopy" runat="server" CssClass="CommandButton" Text="Copy" OnClick="cmdCopy_Click" />
                                <br /><asp:Label ID="lblCopyPageErrorMsg" runat="server" CssClass="ErrorMessage" />
                            </td>
                        </tr>
                    </table>
                </asp:PlaceHolder>
                <asp:PlaceHolder ID="plcEditLinksWindow" runat="server" Visible="False">
                    <br /><dnn:Label ID="lblEditCustomLinkTitle" runat="server" Text="Quick link" />
                    <asp:TextBox ID="txtDynaLinkID" runat="server" Visible="False" Text="0" />
                    <table cellspacing="0" cellpadding="2" border="0">
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblLinkType" runat="server" Text="Link type:" /></td>
                            <td class="Normal">
                                <asp:RadioButton ID="radCustomLinkTypePage" runat="server" GroupName="LinkType" Text="Page" AutoPostBack="True" OnCheckedChanged="radCustomLinkTypePage_CheckedChanged" />
                                <asp:RadioButton ID="radCustomLinkTypeFile" runat="server" GroupName="LinkType" Text="File" AutoPostBack="True" OnCheckedChanged="radCustomLinkTypeFile_CheckedChanged" />
                                <asp:RadioButton ID="radCustomLinkTypeURL" runat="server" GroupName="LinkType" Text="URL" AutoPostBack="True" OnCheckedChanged="radCustomLinkTypeURL_CheckedChanged" />
                            </td>
                        </tr>
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblTitle" runat="server" Text="Title:" /></td>
                            <td><asp:TextBox ID="txtCustomTitle" runat="server" CssClass="NormalTextBox" Width="300" /></td>
                        </tr>
                        <asp:PlaceHolder ID="plcCustomLinkPage" runat="server">
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblPage" runat="server" Text="Page:" /></td>
                            <td><asp:DropDownList ID="ddlCustomPages" runat="server" CssClass="NormalTextBox" /></td>
                        </tr>
                        </asp:PlaceHolder>
                        <asp:PlaceHolder ID="plcCustomLinkFile" runat="server" Visible="False">
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblFile" runat="server" Text="File:" /></td>
                            <td>
                                <asp:DropDownList ID="ddlCustomFolders" runat="server" CssClass="NormalTextBox" AutoPostBack="True" OnSelectedIndexChanged="ddlCustomFolders_SelectedIndexChanged" />
                                <asp:DropDownList ID="ddlCustomFiles" runat="server" CssClass="NormalTextBox" />
                            </td>
                        </tr>
                        </asp:PlaceHolder>
                        <asp:PlaceHolder ID="plcCustomLinkExtURL" runat="server" Visible="False">
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblURL" runat="server" Text="URL:" /></td>
                            <td><asp:TextBox ID="txtCustomExtURL" runat="server" CssClass="NormalTextBox" Width="300" /></td>
                        </tr>
                        </asp:PlaceHolder>
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblCustomAlt" runat="server" Text="Alternate text:" /></td>
                            <td><asp:TextBox ID="txtCustomAlt" runat="server" CssClass="NormalTextBox" Width="300" /></td>
                        </tr>
                        <tr>
                            <td class="SubHead"><dnn:Label ID="lblCustomExtWin" runat="server" Text="Open in a new window:" /></td>
                            <td><asp:CheckBox ID="chkCustomExtWin" runat="server" /></td>
                        </tr>
                        <tr>
                            <td></td>
                            <td>
                                <asp:LinkButton ID="cmdCustomSave" runat="server" CssClass="CommandButton" Text="Save" OnClick="cmdCustomSave_Click" />
                                <asp:Label ID="lblCustomErrorMsg" runat="server" CssClass="ErrorMessage" />
                                <asp:LinkButton ID="cmdCustomYes" runat="server" CssClass="CommandButton" Text="Yes" Visible="False" OnClick="cmdCustomYes_Click" />
                                <asp:LinkButton ID="cmdCustomNo" runat="server" CssClass="CommandButton" Text="No" Visible="False" OnClick="cmdCustomNo_Click" />
                            </td>
                        </tr>
                    </table>
                </asp:PlaceHolder>
            </asp:PlaceHolder>
        </td>
    </tr>
    <tr>
        <td></td>
        <td class="SubHead">
            <dnn:Label ID="lblLicensing" runat="server" Text="Licence:" />
            <asp:LinkButton ID="btnLicensing" runat="server" CssClass="CommandButton" Text="Licensing" OnClick="btnLicensing_Click" />
            <asp:PlaceHolder ID="plcLicensing" runat="server" Visible="False">
                <br /><dnn:Label ID="lblLicensingTitle" runat="server" Text="Activate DynaLinks" />
                <br /><dnn:Label ID="lblLicenseSerialNum" runat="server" Text="Serial number:" />
                <asp:TextBox ID="txtSerialNumber" runat="server" CssClass="NormalTextBox" Width="250" />
                <asp:Image ID="imgCheckMark" runat="server" Visible="False" AlternateText="Licensed" />
                <asp:LinkButton ID="btnActivate" runat="server" CssClass="CommandButton" Text="Activate" OnClick="btnActivate_Click" />
                <br /><asp:Label ID="lblLicenseKeyMessage" runat="server" CssClass="Normal" />
            </asp:PlaceHolder>
        </td>
    </tr>
    <tr>
        <td></td>
        <td class="Normal">
            <dnn:Label ID="lblHelp" runat="server" Text="Help:" />
            <asp:HyperLink ID="hlkHelp" runat="server" CssClass="CommandButton" Text="DynaLinks documentation" />
            <br /><asp:Label ID="lblCopyright" runat="server" CssClass="Normal" />
            <br /><asp:Image ID="imgLogo" runat="server" AlternateText="DynaLinks" />
        </td>
    </tr>
</table>

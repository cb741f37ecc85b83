/*
 * Builds the edit screen of a module that shows a list of links, in one of two modes read from the
 * database: mode 1 points this module at another module's links, and mode 2 keeps its own list of
 * custom links to a page, an external URL or a portal file. Every request reloads this module's
 * link records through GetTabModuleDynaLinks into colOwnDynaLinks, and the rest of the page reads
 * that collection. On postback the custom-link table is rebuilt before any click handler runs, so
 * its per-row image buttons exist to raise their events. Handlers that change data then reload the
 * records, clear the table and rebuild it. A licensing panel checks a stored key and can fetch and
 * store an activation code from a web service.
 */
using System;
using System.Collections;
using System.IO;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

using DotNetNuke;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;

namespace DotNetNuke.Modules.ElvoDor
{
    public class Edit : ElvoDorModuleBase
    {
        #region Custom Image Button

        /// <summary>
        /// Image button that carries the numeric ID of the link its row was built for. The row
        /// click handlers read that ID from the sender instead of parsing it out of the control ID.
        /// </summary>
        public class CustomImageButton : ImageButton
        {
            #region ClassVariables

            /// <summary>
            /// Backing value for DataID; it is set when the row is built and is not persisted by
            /// the control itself.
            /// </summary>
            private long _lngID;

            public long DataID
            {
                get
                {
                    return _lngID;
                }
                set
                {
                    _lngID = value;
                }
            }
            #endregion
        }

        #endregion

        #region Class Variables

        #region Main Variables

        /// <summary>
        /// ID of the other module this one points at in mode 1. GetTabModuleDynaLinks takes it from
        /// the first loaded record, and cmdCopy_Click overwrites it with the module chosen to copy
        /// from.
        /// </summary>
        protected long lngReferencedModuleID;

        /// <summary>
        /// Display mode: 1 shows the referenced-module controls and any other value shows the
        /// custom-links editor (see InitEditMainForm). It stays 1 when this module has no records,
        /// because GetTabModuleDynaLinks only changes it when at least one record loads.
        /// </summary>
        protected int intModeID = 1;

        /// <summary>
        /// This module's own link records keyed by the SortedList's ordering. It is reassigned on
        /// every request and after every change, and is the source for the table, the edit form and
        /// the ownership check in IsOwnDynaLink.
        /// </summary>
        protected SortedList colOwnDynaLinks = new SortedList();
        /// <summary>
        /// Links of the referenced module, loaded only when the mode read from the first own record
        /// is 1.
        /// </summary>
        protected SortedList colDynamicDynaLinks = new SortedList();
        protected SortedList colCustomTabs = new SortedList();

        #endregion

        #region Reference Page Variable

        protected System.Web.UI.WebControls.RadioButton radReferencePage;
        protected DotNetNuke.UI.UserControls.LabelControl lblReferencePage;
        protected System.Web.UI.WebControls.DropDownList ddlTabsReference;
        protected System.Web.UI.WebControls.LinkButton cmdReferencedSave;
        protected System.Web.UI.WebControls.Label lblReferencedErrorMsg;
        #endregion

        #region Custom Links Variables

        protected System.Web.UI.WebControls.RadioButton radCustomLinks;
        protected DotNetNuke.UI.UserControls.LabelControl lblCustomLinks;

        protected System.Web.UI.WebControls.PlaceHolder plcCustomLinks;
        protected DotNetNuke.UI.UserControls.LabelControl lblCustomLinksTitle;

        protected System.Web.UI.WebControls.Table tblCustomLinks;
        protected System.Web.UI.WebControls.LinkButton cmdAddNew;
        protected System.Web.UI.WebControls.LinkButton cmdCopyPage;
        protected System.Web.UI.WebControls.PlaceHolder plcCopyWindow;
        protected DotNetNuke.UI.UserControls.LabelControl lblTabsCopy;
        protected DotNetNuke.UI.UserControls.LabelControl lblCopyPage;
        protected System.Web.UI.WebControls.DropDownList ddlTabsCopy;
        protected System.Web.UI.WebControls.LinkButton cmdCopy;
        protected System.Web.UI.WebControls.Label lblCopyPageErrorMsg;

        protected System.Web.UI.WebControls.PlaceHolder plcEditLinksWindow;
        protected DotNetNuke.UI.UserControls.LabelControl lblEditCustomLinkTitle;
        protected DotNetNuke.UI.UserControls.LabelControl lblLinkType;
        protected System.Web.UI.WebControls.RadioButton radCustomLinkTypePage;
        protected System.Web.UI.WebControls.RadioButton radCustomLinkTypeFile;
        protected System.Web.UI.WebControls.RadioButton radCustomLinkTypeURL;
        protected DotNetNuke.UI.UserControls.LabelControl lblTitle;
        protected System.Web.UI.WebControls.TextBox txtCustomTitle;
        protected System.Web.UI.WebControls.TextBox txtDynaLinkID;
        protected System.Web.UI.WebControls.PlaceHolder plcCustomLinkPage;
        protected DotNetNuke.UI.UserControls.LabelControl lblPage;
        protected System.Web.UI.WebControls.DropDownList ddlCustomPages;
        protected System.Web.UI.WebControls.PlaceHolder plcCustomLinkFile;
        protected DotNetNuke.UI.UserControls.LabelControl lblFile;
        protected System.Web.UI.WebControls.DropDownList ddlCustomFolders;
        protected System.Web.UI.WebControls.DropDownList ddlCustomFiles;

        protected System.Web.UI.WebControls.PlaceHolder plcCustomLinkExtURL;
        protected DotNetNuke.UI.UserControls.LabelControl lblURL;
        protected System.Web.UI.WebControls.TextBox txtCustomExtURL;
        protected DotNetNuke.UI.UserControls.LabelControl lblCustomAlt;
        protected System.Web.UI.WebControls.TextBox txtCustomAlt;
        protected DotNetNuke.UI.UserControls.LabelControl lblCustomExtWin;
        protected System.Web.UI.WebControls.CheckBox chkCustomExtWin;
        protected System.Web.UI.WebControls.LinkButton cmdCustomSave;
        protected System.Web.UI.WebControls.Label lblCustomErrorMsg;
        protected System.Web.UI.WebControls.LinkButton cmdCustomYes;
        protected System.Web.UI.WebControls.LinkButton cmdCustomNo;

        #endregion

        #region Licensing Variables

        protected DotNetNuke.UI.UserControls.LabelControl lblLicensing;
        protected System.Web.UI.WebControls.LinkButton btnLicensing;
        protected System.Web.UI.WebControls.PlaceHolder plcLicensing;
        protected DotNetNuke.UI.UserControls.LabelControl lblLicensingTitle;
        protected DotNetNuke.UI.UserControls.LabelControl lblLicenseSerialNum;
        protected System.Web.UI.WebControls.TextBox txtSerialNumber;
        protected System.Web.UI.WebControls.Image imgCheckMark;
        protected System.Web.UI.WebControls.LinkButton btnActivate;
        protected System.Web.UI.WebControls.Label lblLicenseKeyMessage;

        #endregion

        #region Help Variables

        protected DotNetNuke.UI.UserControls.LabelControl lblHelp;
        protected System.Web.UI.WebControls.HyperLink hlkHelp;

        #endregion

        #region Copyright Variables

        protected System.Web.UI.WebControls.Label lblCopyright;
        protected System.Web.UI.WebControls.Image imgLogo;

        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on every request. The link records must be loaded before the table is built because
        /// PopulateCustomLinks reads colOwnDynaLinks.
        /// </summary>
        private void Page_Load(System.Object sender, System.EventArgs e)
        {

            try
            {
                // Message labels start hidden on each request; a handler that runs later in the
                // same request shows them again if it needs to.
                lblReferencedErrorMsg.Visible = false;
                GetTabModuleDynaLinks();
                lblCustomErrorMsg.Visible = false;
                hlkHelp.NavigateUrl = "http://www.vendor.example/Documentation/DynaLinks.02.00.01.html";
                hlkHelp.Target = "_blank";
                lblCopyright.Text = "Copyright " + System.DateTime.Now.Year.ToString() + " Example Software Co.";
                imgLogo.ImageUrl = "images/talsavikLogo.gif";
                // A first visit lays out the form for the stored mode. A postback only rebuilds
                // the custom-link rows, with the same control IDs as before, so ASP.NET can match
                // the posted click to its dynamically created image button and raise
                // tmpImageEdit_Click, tmpImageDel_Click, tmpImageUp_Click or tmpImageDown_Click.
                if (!IsPostBack)
                {
                    InitEditMainForm();
                }
                else
                {
                    PopulateCustomLinks(false);
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }

        }

        #region Reference Page Event Handlers

        /// <summary>
        /// Switching to mode 1 only changes the UI; nothing is saved until cmdReferencedSave is
        /// clicked.
        /// </summary>
        protected void radReferencePage_CheckedChanged(object sender, System.EventArgs e)
        {
            ReferencedPageControlsEnable(true);
            CustomPageControlsEnable(false);
            PopulateReferencedPagesDropDown(lngReferencedModuleID);
        }

        #endregion

        #region Custom Links Event Handlers

        /// <summary>
        /// Switching to mode 2 rebuilds the table from scratch and fills the copy-source and page
        /// lists. Nothing is written to the database here.
        /// </summary>
        protected void radCustomLinks_CheckedChanged(object sender, System.EventArgs e)
        {
            ReferencedPageControlsEnable(false);
            CustomPageControlsEnable(true);
            PopulateCustomLinks(true);
            PopulatePagesCopyDropDown(lngReferencedModuleID);
            PopulateCustomPagesDropDown(0);
        }

        #endregion
        #endregion

        #region Local Functions

        #region Reference Page Functions

        /// <summary>
        /// Lists the modules returned by GetTabModulesWithCustomLinks for this module and portal.
        /// Each item's value is a module ID and its text reads "title - pane (id)", for example
        /// "News - ContentPane (412)". The entry whose module ID equals the argument is
        /// preselected. Index 0 is always the "- Select Page -" placeholder with value "0", which
        /// ValidateReference relies on.
        /// </summary>
        private void PopulateReferencedPagesDropDown(long lngReferencedTabModuleID)
        {
            #region Used Variables

            // Because the list is cleared here, the count check below always passes and the list
            // is rebuilt on every call.
            ddlTabsReference.Items.Clear();
            SortedList objCustomTabIDList = mainCS.GetTabModulesWithCustomLinks(ModuleId, PortalId);

            #endregion

            #region Populate Pages

            if (ddlTabsReference.Items.Count == 0)
            {

                System.Web.UI.WebControls.ListItem liTemp1;
                liTemp1 = new System.Web.UI.WebControls.ListItem();
                liTemp1.Value = "0";
                liTemp1.Text = "- Select Page -";
                ddlTabsReference.Items.Add(liTemp1);

                for (int i = 0; i < objCustomTabIDList.Count; i++)
                {
                    mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)objCustomTabIDList[i];

                    System.Web.UI.WebControls.ListItem liTemp2 = new System.Web.UI.WebControls.ListItem();
                    liTemp2.Value = objTemp.ModuleID.ToString();
                    liTemp2.Text = objTemp.CustomTitle + " - " + objTemp.PaneName + " (" + objTemp.ModuleID.ToString() + ")";
                    if (lngReferencedTabModuleID == objTemp.ModuleID)
                    {
                        liTemp2.Selected = true;
                    }
                    ddlTabsReference.Items.Add(liTemp2);
                }
            }

            #endregion
        }

        /// <summary>
        /// Checks or unchecks the mode-1 radio and shows or hides its list and save button.
        /// Disabling also empties the list, so a later switch back rebuilds it through
        /// PopulateReferencedPagesDropDown.
        /// </summary>
        private void ReferencedPageControlsEnable(bool bolTemp)
        {
            radReferencePage.Checked = bolTemp;
            ddlTabsReference.Enabled = bolTemp;
            cmdReferencedSave.Visible = bolTemp;
            if (bolTemp == false)
                ddlTabsReference.Items.Clear();
        }

        /// <summary>
        /// Index 0 is the placeholder, so a save is refused until a real module is chosen; the
        /// localized message is shown in the reference label.
        /// </summary>
        private bool ValidateReference()
        {
            string strErrorMsg = string.Empty;

            if (ddlTabsReference.SelectedIndex == 0)
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("TabsReferenceError", LocalResourceFile);
                lblReferencedErrorMsg.Text = strErrorMsg;
                lblReferencedErrorMsg.CssClass = "ErrorMessage";
                lblReferencedErrorMsg.Visible = true;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Saves mode 1: calls the delete procedure with this module and mode 1, then writes one
        /// record with link ID 0, this module, mode 1 and the chosen module ID, with the remaining
        /// fields empty or zero. It then reloads the records and redraws the mode-1 controls so the
        /// dropdown shows the saved choice.
        /// </summary>
        private void SaveReference()
        {
            #region Used Variables

            long lngTabID = 0;

            #endregion

            #region Save Link

            if (ValidateReference())
            {
                // The dropdown values are module IDs, so despite its name this holds the chosen
                // module's ID.
                lngTabID = Convert.ToInt64(ddlTabsReference.SelectedValue);

                DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
                tmpTableAdapters.TALSAVIK_DeleteDynaLink(ModuleId, 1);
                tmpTableAdapters.TALSAVIK_SaveDynaLink(0, ModuleId, 1, lngTabID, 0, "", 0, "", 0, 0, "", false);
                lblReferencedErrorMsg.Text = DotNetNuke.Services.Localization.Localization.GetString("TabsReferenceSaved", LocalResourceFile);
                lblReferencedErrorMsg.CssClass = "InfoMessage";
                lblReferencedErrorMsg.Visible = true;
                GetTabModuleDynaLinks();
                ReferencedPageControlsEnable(true);
                CustomPageControlsEnable(false);
                PopulateReferencedPagesDropDown(lngReferencedModuleID);
            }

            #endregion
        }

        /// <summary>
        /// The save button acts only while the mode-1 radio is checked.
        /// </summary>
        protected void cmdReferencedSave_Click(object sender, System.EventArgs e)
        {
            if (radReferencePage.Checked == true)
                SaveReference();
        }

        #endregion

        #region Custom Links Functions

        /// <summary>
        /// Shows or hides the custom-links area and enables or disables every custom-link input
        /// together. The edit and copy windows are hidden in both cases, so entering mode 2 starts
        /// with only the list visible.
        /// </summary>
        private void CustomPageControlsEnable(bool bolTemp)
        {
            plcCustomLinks.Visible = bolTemp;
            plcEditLinksWindow.Visible = false;

            plcCopyWindow.Visible = false;

            #region Original

            radCustomLinks.Checked = bolTemp;
            ddlTabsCopy.Enabled = bolTemp;
            radCustomLinkTypePage.Enabled = bolTemp;
            radCustomLinkTypeURL.Enabled = bolTemp;
            radCustomLinkTypeFile.Enabled = bolTemp;
            txtCustomTitle.Enabled = bolTemp;
            ddlCustomPages.Enabled = bolTemp;
            ddlCustomFolders.Enabled = bolTemp;
            ddlCustomFiles.Enabled = bolTemp;
            txtCustomExtURL.Enabled = bolTemp;
            txtCustomAlt.Enabled = bolTemp;
            chkCustomExtWin.Enabled = bolTemp;
            cmdCustomSave.Visible = bolTemp;
            cmdCopy.Visible = bolTemp;

            // Leaving mode 2 empties the link table, so PopulateCustomLinks(false) will rebuild it
            // on the next call.
            if (bolTemp == false)
                tblCustomLinks.Controls.Clear();
            #endregion
        }

        /// <summary>
        /// Builds one table row for each record in colOwnDynaLinks whose ModeID is 2. Each row has
        /// edit and delete buttons, the link itself, and move-up and move-down buttons. With
        /// bolReload false the table is built only when it is empty, so a caller that has changed
        /// data must clear the table first, as the save, delete and move handlers do.
        /// </summary>
        private void PopulateCustomLinks(bool bolReload)
        {
            if (bolReload)
                tblCustomLinks.Rows.Clear();
            if (tblCustomLinks.Rows.Count == 0)
            {
                for (int i = 0; i < colOwnDynaLinks.Count; i++)
                {
                    mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)colOwnDynaLinks[i];

                    // Only mode-2 records are custom links; other records are skipped without a
                    // row.
                    if (objTemp.ModeID == 2)
                    {
                        System.Web.UI.WebControls.TableRow rowTemp;
                        System.Web.UI.WebControls.TableCell cellEditImageCell;
                        System.Web.UI.WebControls.TableCell cellDeleteImageCell;
                        System.Web.UI.WebControls.TableCell cellTitle;
                        System.Web.UI.WebControls.TableCell cellMoveUpImageCell;
                        System.Web.UI.WebControls.TableCell cellMoveDownImageCell;

                        rowTemp = new System.Web.UI.WebControls.TableRow();

                        cellEditImageCell = new System.Web.UI.WebControls.TableCell();
                        cellEditImageCell.CssClass = "customLinksBody";
                        cellEditImageCell.Width = 10;
                        CustomImageButton imgEditButton = new CustomImageButton();
                        // Control IDs include the link ID, so the buttons get the same IDs on
                        // every rebuild and posted clicks reach the right handler.
                        imgEditButton.ID = "CustomDynaLinkEdit" + objTemp.DynaLinkID.ToString();
                        imgEditButton.DataID = objTemp.DynaLinkID;
                        imgEditButton.ImageUrl = "images/editPen.gif";
                        imgEditButton.ToolTip = "Click to edit this quick link.";
                        imgEditButton.Click += new System.Web.UI.ImageClickEventHandler(tmpImageEdit_Click);
                        cellEditImageCell.Controls.Add(imgEditButton);
                        rowTemp.Cells.Add(cellEditImageCell);

                        cellDeleteImageCell = new System.Web.UI.WebControls.TableCell();
                        cellDeleteImageCell.CssClass = "customLinksBody";
                        cellDeleteImageCell.Width = 10;
                        CustomImageButton imgDeleteButton = new CustomImageButton();
                        imgDeleteButton.ID = "CustomDynaLinkDel" + objTemp.DynaLinkID.ToString();
                        imgDeleteButton.DataID = objTemp.DynaLinkID;
                        imgDeleteButton.ImageUrl = "images/delIcon.gif";
                        imgDeleteButton.ToolTip = "Click to delete this quick link.";
                        imgDeleteButton.Click += new System.Web.UI.ImageClickEventHandler(tmpImageDel_Click);
                        cellDeleteImageCell.Controls.Add(imgDeleteButton);
                        rowTemp.Cells.Add(cellDeleteImageCell);

                        cellTitle = new System.Web.UI.WebControls.TableCell();
                        cellTitle.CssClass = "customLinksBody";
                        System.Web.UI.WebControls.HyperLink hlkLinkButton = new System.Web.UI.WebControls.HyperLink();
                        hlkLinkButton.Text = objTemp.CustomTitle;
                        // Link type 1 is a portal page: the application path plus the stored tab
                        // path plus ".aspx". For example "/app" and "/Home" give "/app/Home.aspx".
                        if (objTemp.CustomLinkTypeID == 1)
                        {
                            hlkLinkButton.NavigateUrl = DotNetNuke.Common.Globals.ApplicationPath + objTemp.CustomIntTabPath + ".aspx";
                        }
                        // Link type 2 is an external URL used exactly as stored.
                        if (objTemp.CustomLinkTypeID == 2)
                        {
                            hlkLinkButton.NavigateUrl = objTemp.CustomExtURL;
                        }
                        // Link type 3 is a portal file. No separator is added between folder and
                        // file, so with portal 0, folder "Images/" and file "logo.gif" the result
                        // is "/app/Portals/0/Images/logo.gif".
                        if (objTemp.CustomLinkTypeID == 3)
                        {
                            hlkLinkButton.NavigateUrl = DotNetNuke.Common.Globals.ApplicationPath + "/Portals/" + PortalId.ToString() + "/" + objTemp.CustomFolderName + objTemp.CustomFileName;
                        }
                        hlkLinkButton.ToolTip = objTemp.CustomAlt;
                        if (objTemp.CustomExtWin == true)
                        {
                            hlkLinkButton.Target = "_blank";
                        }
                        cellTitle.Controls.Add(hlkLinkButton);
                        rowTemp.Cells.Add(cellTitle);

                        cellMoveUpImageCell = new System.Web.UI.WebControls.TableCell();
                        cellMoveUpImageCell.CssClass = "customLinksBody";
                        cellMoveUpImageCell.Width = 10;
                        // The first position in colOwnDynaLinks gets no up button, only a
                        // non-breaking space to keep the column width.
                        if (i > 0)
                        {
                            CustomImageButton imgMoveUpButton = new CustomImageButton();
                            imgMoveUpButton.ID = "CustomDynaLinkUp" + objTemp.DynaLinkID.ToString();
                            imgMoveUpButton.DataID = objTemp.DynaLinkID;
                            imgMoveUpButton.ImageUrl = "images/upIcon.gif";
                            imgMoveUpButton.ToolTip = "Click to move this quick link up.";
                            imgMoveUpButton.Click += new System.Web.UI.ImageClickEventHandler(tmpImageUp_Click);
                            cellMoveUpImageCell.Controls.Add(imgMoveUpButton);
                        }
                        else
                        {
                            cellMoveUpImageCell.Text = "&nbsp;";
                        }
                        rowTemp.Cells.Add(cellMoveUpImageCell);

                        cellMoveDownImageCell = new System.Web.UI.WebControls.TableCell();
                        cellMoveDownImageCell.CssClass = "customLinksBody";
                        cellMoveDownImageCell.Width = 10;
                        // The bound is the full collection count, including records that got no
                        // row. With three records, indexes 0 and 1 get a down button and index 2
                        // does not.
                        if (i < colOwnDynaLinks.Count - 1)
                        {
                            CustomImageButton imgMoveDownButton = new CustomImageButton();
                            imgMoveDownButton.ID = "CustomDynaLinkDown" + objTemp.DynaLinkID.ToString();
                            imgMoveDownButton.DataID = objTemp.DynaLinkID;
                            imgMoveDownButton.ImageUrl = "images/downIcon.gif";
                            imgMoveDownButton.ToolTip = "Click to move this quick link down.";
                            imgMoveDownButton.Click += new System.Web.UI.ImageClickEventHandler(tmpImageDown_Click);
                            cellMoveDownImageCell.Controls.Add(imgMoveDownButton);
                        }
                        else
                        {
                            cellMoveDownImageCell.Text = "&nbsp;";
                        }
                        rowTemp.Cells.Add(cellMoveDownImageCell);

                        tblCustomLinks.Rows.Add(rowTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the copy-source list with the same modules and labels as the reference list but
        /// with nothing preselected; the argument is not read. Unlike the reference list, it is
        /// filled only while empty, so callers clear it to refresh it.
        /// </summary>
        private void PopulatePagesCopyDropDown(long lngReferencedTabModuleID)
        {
            #region Used Variables

            SortedList objCustomTabIDList = mainCS.GetTabModulesWithCustomLinks(ModuleId, PortalId);

            #endregion

            #region Populate Pages

            if (ddlTabsCopy.Items.Count == 0)
            {
                System.Web.UI.WebControls.ListItem liTemp1;
                liTemp1 = new System.Web.UI.WebControls.ListItem();
                liTemp1.Value = "0";
                liTemp1.Text = "- Select Page -";
                ddlTabsCopy.Items.Add(liTemp1);

                for (int i = 0; i < objCustomTabIDList.Count; i++)
                {
                    mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)objCustomTabIDList[i];

                    System.Web.UI.WebControls.ListItem liTemp2 = new System.Web.UI.WebControls.ListItem();
                    liTemp2.Value = objTemp.ModuleID.ToString();
                    liTemp2.Text = objTemp.CustomTitle + " - " + objTemp.PaneName + " (" + objTemp.ModuleID.ToString() + ")";
                    ddlTabsCopy.Items.Add(liTemp2);
                }
            }

            #endregion
        }

        /// <summary>
        /// Lists the portal's pages from mainCS.GetTabs with tab IDs as values, preselecting the
        /// given tab. Passing 0 leaves only the placeholder selected, assuming no tab has ID 0. It
        /// fills only an empty list, so callers clear it first when the selection must change.
        /// </summary>
        private void PopulateCustomPagesDropDown(long _lngReferencedTabID)
        {
            #region Used Variables

            SortedList objTabs = mainCS.GetTabs(PortalId);

            #endregion

            #region Populate Pages
            if (ddlCustomPages.Items.Count == 0)
            {
                System.Web.UI.WebControls.ListItem liTemp1;
                liTemp1 = new System.Web.UI.WebControls.ListItem();
                liTemp1.Value = "0";
                liTemp1.Text = "- Select Page -";
                ddlCustomPages.Items.Add(liTemp1);

                for (int i = 0; i < objTabs.Count; i++)
                {
                    mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)objTabs[i];

                    System.Web.UI.WebControls.ListItem liTemp3 = new System.Web.UI.WebControls.ListItem();
                    liTemp3.Value = objTemp.TabID.ToString();
                    liTemp3.Text = objTemp.CustomTitle;
                    if (_lngReferencedTabID == objTemp.TabID)
                    {
                        liTemp3.Selected = true;
                    }
                    ddlCustomPages.Items.Add(liTemp3);
                }
            }

            #endregion
        }

        /// <summary>
        /// Lists the folders returned for this portal and user with folder IDs as values. An empty
        /// folder path is shown as "Root". The given folder is preselected, and the list fills only
        /// while empty.
        /// </summary>
        private void PopulateCustomFoldersDropDown(long _lngFolderID)
        {
            #region Used Variables

            SortedList objFolders = mainCS.GetFolders(PortalId, UserId);
            #endregion

            #region Populate Folders
            if (ddlCustomFolders.Items.Count == 0)
            {
                System.Web.UI.WebControls.ListItem liTemp1;
                liTemp1 = new System.Web.UI.WebControls.ListItem();
                liTemp1.Value = "0";
                liTemp1.Text = "- Select Folder -";
                ddlCustomFolders.Items.Add(liTemp1);

                for (int i = 0; i < objFolders.Count; i++)
                {
                    mainCS.FolderClass objTemp = (mainCS.FolderClass)objFolders[i];

                    System.Web.UI.WebControls.ListItem liTemp3 = new System.Web.UI.WebControls.ListItem();
                    liTemp3.Value = objTemp.FolderID.ToString();
                    liTemp3.Text = objTemp.FolderPath == string.Empty ? "Root" : objTemp.FolderPath;
                    if (_lngFolderID == objTemp.FolderID)
                    {
                        liTemp3.Selected = true;
                    }
                    ddlCustomFolders.Items.Add(liTemp3);
                }
            }

            #endregion
        }

        /// <summary>
        /// Lists the files of the folder currently selected in ddlCustomFolders, so the folder list
        /// must be filled and selected before this runs (see DisplayCustomLink). The given file ID
        /// is preselected, and the list fills only while empty.
        /// </summary>
        private void PopulateCustomFilesDropDown(long _lngFileID)
        {
            #region Used Variables

            int intTempFolderID = Convert.ToInt32(ddlCustomFolders.SelectedValue);
            SortedList objFiles = mainCS.GetFiles(PortalId, intTempFolderID);
            #endregion

            #region Populate Files
            if (ddlCustomFiles.Items.Count == 0)
            {
                System.Web.UI.WebControls.ListItem liTemp1;
                liTemp1 = new System.Web.UI.WebControls.ListItem();
                liTemp1.Value = "0";
                liTemp1.Text = "- Select File -";
                ddlCustomFiles.Items.Add(liTemp1);

                for (int i = 0; i < objFiles.Count; i++)
                {
                    mainCS.FileClass objTemp = (mainCS.FileClass)objFiles[i];

                    System.Web.UI.WebControls.ListItem liTemp3 = new System.Web.UI.WebControls.ListItem();
                    liTemp3.Value = objTemp.FileID.ToString();
                    liTemp3.Text = objTemp.FileName;
                    if (_lngFileID == objTemp.FileID)
                    {
                        liTemp3.Selected = true;
                    }
                    ddlCustomFiles.Items.Add(liTemp3);
                }
            }

            #endregion
        }

        #region New

        /// <summary>
        /// Opens the edit window and copies the stored link into it: the ID goes to txtDynaLinkID,
        /// which later tells SaveCustomDynaLink and DeleteCustomDynaLink which record to act on.
        /// The link type picks which radio is checked and which panel shows. When the ID is not in
        /// colOwnDynaLinks, GetDynaLinkFromCollection returns a new empty object and the form is
        /// filled from that.
        /// </summary>
        private void DisplayCustomLink(long lngDynaLinkID)
        {
            mainCS.DynaLinkClass objCustomLink = GetDynaLinkFromCollection(colOwnDynaLinks, lngDynaLinkID);

            plcEditLinksWindow.Visible = true;
            plcCopyWindow.Visible = false;

            txtDynaLinkID.Text = objCustomLink.DynaLinkID.ToString();
            txtCustomTitle.Text = objCustomLink.CustomTitle;
            txtCustomAlt.Text = objCustomLink.CustomAlt;
            chkCustomExtWin.Checked = objCustomLink.CustomExtWin;

            // Type 0 checks no radio but shows the page panel with an empty page list.
            if (objCustomLink.CustomLinkTypeID == 0)
            {
                radCustomLinkTypePage.Checked = false;
                radCustomLinkTypeFile.Checked = false;
                radCustomLinkTypeURL.Checked = false;
                plcCustomLinkPage.Visible = true;
                plcCustomLinkFile.Visible = false;
                plcCustomLinkExtURL.Visible = false;
                ddlCustomPages.Items.Clear();
            }
            if (objCustomLink.CustomLinkTypeID == 1)
            {
                radCustomLinkTypePage.Checked = true;
                radCustomLinkTypeFile.Checked = false;
                radCustomLinkTypeURL.Checked = false;
                plcCustomLinkPage.Visible = true;
                plcCustomLinkFile.Visible = false;
                plcCustomLinkExtURL.Visible = false;
                ddlCustomPages.Items.Clear();
                PopulateCustomPagesDropDown(objCustomLink.CustomIntTabID);
            }
            if (objCustomLink.CustomLinkTypeID == 2)
            {
                radCustomLinkTypePage.Checked = false;
                radCustomLinkTypeFile.Checked = false;
                radCustomLinkTypeURL.Checked = true;
                plcCustomLinkPage.Visible = false;
                plcCustomLinkFile.Visible = false;
                plcCustomLinkExtURL.Visible = true;
                txtCustomExtURL.Text = objCustomLink.CustomExtURL;
            }
            if (objCustomLink.CustomLinkTypeID == 3)
            {
                radCustomLinkTypePage.Checked = false;
                radCustomLinkTypeFile.Checked = true;
                radCustomLinkTypeURL.Checked = false;
                plcCustomLinkPage.Visible = false;
                plcCustomLinkFile.Visible = true;
                plcCustomLinkExtURL.Visible = false;
                // Both lists are cleared so the fill methods run. Folders are filled first because
                // the file list is built from the selected folder.
                ddlCustomFolders.Items.Clear();
                ddlCustomFiles.Items.Clear();
                PopulateCustomFoldersDropDown(objCustomLink.CustomFolderID);
                PopulateCustomFilesDropDown(objCustomLink.CustomFileID);
            }
        }

        /// <summary>
        /// Recovers the link ID from the clicked button and opens it for editing with the save
        /// button visible.
        /// </summary>
        private void tmpImageEdit_Click(System.Object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CustomImageButton tmpImageButton = (CustomImageButton)sender;
            long lngDynaLinkID = tmpImageButton.DataID;
            cmdCustomSave.Visible = true;
            DisplayCustomLink(lngDynaLinkID);

        }

        /// <summary>
        /// Deleting happens in two steps: this handler loads the link into the form, shows the
        /// localized confirmation text, swaps Save for Yes/No buttons and leaves the ID in
        /// txtDynaLinkID. cmdCustomYes_Click then deletes the record with that ID.
        /// </summary>
        private void tmpImageDel_Click(System.Object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string strErrorMsg = string.Empty;
            CustomImageButton tmpImageButton = (CustomImageButton)sender;
            long lngDynaLinkID = tmpImageButton.DataID;
            mainCS.DynaLinkClass objCustomLink = GetDynaLinkFromCollection(colOwnDynaLinks, lngDynaLinkID);
            txtDynaLinkID.Text = objCustomLink.DynaLinkID.ToString();
            DisplayCustomLink(lngDynaLinkID);
            strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("DeleteLinkError", LocalResourceFile);
            lblCustomErrorMsg.Text = strErrorMsg;
            lblCustomErrorMsg.Visible = true;
            cmdCustomYes.Visible = true;
            cmdCustomNo.Visible = true;
            cmdCustomSave.Visible = false;
        }

        /// <summary>
        /// Asks the database to move the link with direction code 1, then reloads the records and
        /// rebuilds the table. The clear is needed because Page_Load already built the table on
        /// this postback and PopulateCustomLinks(false) would otherwise leave the old order.
        /// </summary>
        private void tmpImageUp_Click(System.Object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CustomImageButton tmpImageButton = (CustomImageButton)sender;
            long lngDynaLinkID = tmpImageButton.DataID;
            DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
            tmpTableAdapters.TALSAVIK_MoveDynaLink(lngDynaLinkID, 1);
            GetTabModuleDynaLinks();
            tblCustomLinks.Controls.Clear();
            PopulateCustomLinks(false);
        }

        /// <summary>
        /// Same as tmpImageUp_Click with direction code 2.
        /// </summary>
        private void tmpImageDown_Click(System.Object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CustomImageButton tmpImageButton = (CustomImageButton)sender;
            long lngDynaLinkID = tmpImageButton.DataID;
            DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
            tmpTableAdapters.TALSAVIK_MoveDynaLink(lngDynaLinkID, 2);
            GetTabModuleDynaLinks();
            tblCustomLinks.Controls.Clear();
            PopulateCustomLinks(false);
        }

        /// <summary>
        /// Resets the edit form for a new link. An ID of "0" tells SaveCustomDynaLink to skip the
        /// ownership check. The page type is preselected, and all three lists are cleared so the
        /// page list refills and stale folder or file choices are gone.
        /// </summary>
        protected void cmdAddNew_Click(object sender, System.EventArgs e)
        {
            plcCopyWindow.Visible = false;
            plcEditLinksWindow.Visible = true;
            txtDynaLinkID.Text = "0";
            txtCustomTitle.Text = string.Empty;
            txtCustomAlt.Text = string.Empty;
            chkCustomExtWin.Checked = false;
            radCustomLinkTypePage.Checked = true;
            radCustomLinkTypeFile.Checked = false;
            radCustomLinkTypeURL.Checked = false;
            plcCustomLinkPage.Visible = true;
            plcCustomLinkFile.Visible = false;
            plcCustomLinkExtURL.Visible = false;
            ddlCustomPages.Items.Clear();
            ddlCustomFiles.Items.Clear();
            ddlCustomFolders.Items.Clear();
            txtCustomExtURL.Text = "http://";
            cmdCustomSave.Visible = true;
            PopulateCustomPagesDropDown(0);
        }

        /// <summary>
        /// Only toggles the windows; the copy-source list was filled when mode 2 was entered.
        /// </summary>
        protected void cmdCopyPage_Click(object sender, System.EventArgs e)
        {
            plcCopyWindow.Visible = true;
            plcEditLinksWindow.Visible = false;
        }

        /// <summary>
        /// Copies the links of the chosen module into this one, then reloads and rebuilds the table
        /// with a full reload. The chosen value is stored in lngReferencedModuleID before the index
        /// check, so the placeholder's "0" is stored too. An index of -1 (empty list) shows no
        /// message.
        /// </summary>
        protected void cmdCopy_Click(object sender, System.EventArgs e)
        {
            string strErrorMsg = string.Empty;
            lngReferencedModuleID = Convert.ToInt64(ddlTabsCopy.SelectedValue);
            if (ddlTabsCopy.SelectedIndex > 0)
            {
                DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
                tmpTableAdapters.TALSAVIK_CopyDynaLinks(lngReferencedModuleID, ModuleId);
                GetTabModuleDynaLinks();
                PopulateCustomLinks(true);
                PopulateCustomPagesDropDown(0);
                plcCopyWindow.Visible = false;
                return;
            }
            else
            {
                if (ddlTabsCopy.SelectedIndex == 0)
                {
                    strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CopyPageError", LocalResourceFile);
                    lblCopyPageErrorMsg.Text = strErrorMsg;
                    lblCopyPageErrorMsg.Visible = true;
                }
            }
        }

        /// <summary>
        /// Changing the folder empties the file list and refills it from the newly selected folder,
        /// with no file preselected.
        /// </summary>
        protected void ddlCustomFolders_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ddlCustomFiles.Items.Clear();
            PopulateCustomFilesDropDown(0);
        }

        /// <summary>
        /// Switching to the page type refills the page list with no page preselected.
        /// PopulateCustomLinks(false) here builds the table only if it is empty, since Page_Load
        /// has normally built it already.
        /// </summary>
        protected void radCustomLinkTypePage_CheckedChanged(object sender, System.EventArgs e)
        {
            ddlCustomPages.Items.Clear();
            PopulateCustomLinks(false);
            PopulateCustomPagesDropDown(0);
            plcCustomLinkPage.Visible = true;
            plcCustomLinkFile.Visible = false;
            plcCustomLinkExtURL.Visible = false;
            cmdCustomSave.Visible = true;
        }

        /// <summary>
        /// The folder list fills only if empty, so an earlier folder choice survives switching back
        /// to the file type.
        /// </summary>
        protected void radCustomLinkTypeFile_CheckedChanged(object sender, System.EventArgs e)
        {
            PopulateCustomFoldersDropDown(0);
            plcCustomLinkPage.Visible = false;
            plcCustomLinkFile.Visible = true;
            plcCustomLinkExtURL.Visible = false;
            PopulateCustomLinks(false);
            cmdCustomSave.Visible = true;
        }

        /// <summary>
        /// The URL field keeps whatever text it had; the save button is shown again in case a
        /// delete confirmation had hidden it.
        /// </summary>
        protected void radCustomLinkTypeURL_CheckedChanged(object sender, System.EventArgs e)
        {
            plcCustomLinkPage.Visible = false;
            plcCustomLinkFile.Visible = false;
            plcCustomLinkExtURL.Visible = true;
            PopulateCustomLinks(false);
            cmdCustomSave.Visible = true;
        }

        #region Validate and Save

        /// <summary>
        /// Checks in order and stops at the first failure, showing its localized message: a
        /// non-blank title; a URL when the URL type is checked; a real page (index not 0) when the
        /// page type is checked; a file when the file type is checked; and non-blank alt text. The
        /// file check uses "&lt; 1" so an empty list (index -1) fails as well as the placeholder.
        /// </summary>
        private bool ValidateCustomDynaLink()
        {
            string strErrorMsg = string.Empty;

            if (txtCustomTitle.Text.Trim() == string.Empty)
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CustomLinkTitleError", LocalResourceFile);
                lblCustomErrorMsg.Text = strErrorMsg;
                lblCustomErrorMsg.Visible = true;
                return false;
            }
            if ((radCustomLinkTypeURL.Checked == true) && (txtCustomExtURL.Text.Trim() == string.Empty))
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CustomLinkURLError", LocalResourceFile);
                lblCustomErrorMsg.Text = strErrorMsg;
                lblCustomErrorMsg.Visible = true;
                return false;
            }
            if ((radCustomLinkTypePage.Checked == true) && (ddlCustomPages.SelectedIndex == 0))
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CustomLinkPageError", LocalResourceFile);
                lblCustomErrorMsg.Text = strErrorMsg;
                lblCustomErrorMsg.Visible = true;
                return false;
            }
            if ((radCustomLinkTypeFile.Checked == true) && (ddlCustomFiles.SelectedIndex < 1))
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CustomLinkFileError", LocalResourceFile);
                lblCustomErrorMsg.Text = strErrorMsg;
                lblCustomErrorMsg.Visible = true;
                return false;
            }
            if (txtCustomAlt.Text.Trim() == string.Empty)
            {
                strErrorMsg = DotNetNuke.Services.Localization.Localization.GetString("CustomLinkAltError", LocalResourceFile);
                lblCustomErrorMsg.Text = strErrorMsg;
                lblCustomErrorMsg.Visible = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the edit form as a mode-2 link. ID 0 means a new link; any other ID must be one of
        /// this module's loaded links, otherwise nothing is saved and the window stays open. For
        /// each checked type it calls the delete procedure with this module and mode 2, then the
        /// save procedure with the link type code (1 page, 3 file, 2 URL).
        /// </summary>
        private void SaveCustomDynaLink()
        {
            if (ValidateCustomDynaLink())
            {
                long lngDynaLinkID = Convert.ToInt64(txtDynaLinkID.Text);
                if (lngDynaLinkID != 0 && !IsOwnDynaLink(lngDynaLinkID))
                {
                    return;
                }
                string strCustomTitle = txtCustomTitle.Text.Trim();
                string strCustomExtURL = txtCustomExtURL.Text.Trim();
                // A list with nothing selected (index -1) gives 0 instead of reading
                // SelectedValue.
                long lngCustomIntTabID = ddlCustomPages.SelectedIndex > -1 ? Convert.ToInt64(ddlCustomPages.SelectedValue) : 0;
                long lngCustomFolderID = ddlCustomFolders.SelectedIndex > -1 ? Convert.ToInt64(ddlCustomFolders.SelectedValue) : 0;
                long lngCustomFileID = ddlCustomFiles.SelectedIndex > -1 ? Convert.ToInt64(ddlCustomFiles.SelectedValue) : 0;
                string strCustomAlt = txtCustomAlt.Text.Trim();
                bool bolCustomExtWin = chkCustomExtWin.Checked;

                DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
                if (radCustomLinkTypePage.Checked == true)
                {
                    tmpTableAdapters.TALSAVIK_DeleteDynaLink(ModuleId, 2);
                    tmpTableAdapters.TALSAVIK_SaveDynaLink(lngDynaLinkID, ModuleId, 2, 0, 1, strCustomTitle, lngCustomIntTabID, "", lngCustomFolderID, lngCustomFileID, strCustomAlt, bolCustomExtWin);
                }
                if (radCustomLinkTypeFile.Checked == true)
                {
                    tmpTableAdapters.TALSAVIK_DeleteDynaLink(ModuleId, 2);
                    tmpTableAdapters.TALSAVIK_SaveDynaLink(lngDynaLinkID, ModuleId, 2, 0, 3, strCustomTitle, 0, "", lngCustomFolderID, lngCustomFileID, strCustomAlt, bolCustomExtWin);
                }
                if (radCustomLinkTypeURL.Checked == true)
                {
                    tmpTableAdapters.TALSAVIK_DeleteDynaLink(ModuleId, 2);
                    tmpTableAdapters.TALSAVIK_SaveDynaLink(lngDynaLinkID, ModuleId, 2, 0, 2, strCustomTitle, 0, strCustomExtURL, lngCustomFolderID, lngCustomFileID, strCustomAlt, bolCustomExtWin);
                }

                // The edit window closes only after a valid save attempt; after a failed
                // validation it stays open with its message.
                plcEditLinksWindow.Visible = false;
            }
        }

        /// <summary>
        /// Deletes the record whose ID is in txtDynaLinkID, but only when IsOwnDynaLink accepts it,
        /// so an ID that does not belong to this module's loaded links is left alone.
        /// </summary>
        private void DeleteCustomDynaLink()
        {
            long lngDynaLinkID;

            lngDynaLinkID = Convert.ToInt64(txtDynaLinkID.Text);
            if (!IsOwnDynaLink(lngDynaLinkID))
            {
                return;
            }
            DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter tmpTableAdapters = new DotNetNuke.Modules.ElvoDor.mainDBTableAdapters.DynaLinksTableAdapter();
            tmpTableAdapters.TALSAVIK_DeleteDynaLinkWithID(lngDynaLinkID);
        }

        /// <summary>
        /// Zero and negative IDs are refused outright. Otherwise the ID is looked up in
        /// colOwnDynaLinks and compared with the ID of the object found; when no entry matches, the
        /// comparison is made against the new fallback object returned by
        /// GetDynaLinkFromCollection.
        /// </summary>
        private bool IsOwnDynaLink(long lngDynaLinkID)
        {
            return lngDynaLinkID > 0 && GetDynaLinkFromCollection(colOwnDynaLinks, lngDynaLinkID).DynaLinkID == lngDynaLinkID;
        }

        /// <summary>
        /// After saving, the records are reloaded and the table is cleared and rebuilt so new or
        /// changed rows appear on this same response.
        /// </summary>
        protected void cmdCustomSave_Click(object sender, System.EventArgs e)
        {
            SaveCustomDynaLink();
            GetTabModuleDynaLinks();
            tblCustomLinks.Controls.Clear();
            PopulateCustomLinks(false);
        }

        /// <summary>
        /// Confirms the delete, rebuilds the table and hides the Yes/No buttons.
        /// DisplayCustomLink(0) resets the form from an empty link object, and then the edit window
        /// is hidden.
        /// </summary>
        protected void cmdCustomYes_Click(object sender, System.EventArgs e)
        {
            DeleteCustomDynaLink();
            GetTabModuleDynaLinks();
            tblCustomLinks.Controls.Clear();
            PopulateCustomLinks(false);
            cmdCustomYes.Visible = false;
            cmdCustomNo.Visible = false;
            lblReferencedErrorMsg.Visible = false;
            DisplayCustomLink(0);
            plcEditLinksWindow.Visible = false;
        }

        /// <summary>
        /// Cancels the delete: nothing is written, the table is rebuilt from fresh records and the
        /// confirmation buttons and edit window are hidden.
        /// </summary>
        protected void cmdCustomNo_Click(object sender, System.EventArgs e)
        {
            GetTabModuleDynaLinks();
            tblCustomLinks.Controls.Clear();
            PopulateCustomLinks(false);
            cmdCustomYes.Visible = false;
            cmdCustomNo.Visible = false;
            lblReferencedErrorMsg.Visible = false;
            plcEditLinksWindow.Visible = false;
        }

        #endregion
        #endregion
        #endregion

        #region New SQL Server Functions

        #region Licensing Functions

        /// <summary>
        /// Opens the licensing panel and shows the current license state.
        /// </summary>
        protected void btnLicensing_Click(object sender, System.EventArgs e)
        {
            plcLicensing.Visible = true;
            ValidateLicense();
        }

        /// <summary>
        /// Only checks that a serial number was typed; its real validity is decided by the
        /// activation service.
        /// </summary>
        private bool ValidateSerialNumber()
        {
            if (txtSerialNumber.Text.Trim() != string.Empty)
            {
                return true;
            }
            else
            {
                lblLicenseKeyMessage.Visible = true;
                lblLicenseKeyMessage.Text = "Please enter a valid serial number.";
                return false;
            }
        }

        /// <summary>
        /// Reads the stored key for this control's path and updates the panel. A valid key shows
        /// the check mark and the stored serial number read-only and hides the Activate button. An
        /// invalid one clears and unlocks the serial box and asks for activation.
        /// </summary>
        protected void ValidateLicense()
        {
            licenseCS.LicenseKey objKey = licenseCS.GetLicenseKey(ControlPath);
            bool bolValid = licenseCS.IsLicenseValid(objKey);

            if (bolValid)
            {
                imgCheckMark.ImageUrl = "images/checkMark.gif";
                imgCheckMark.Style.Add("vertical-align", "-4px");
                imgCheckMark.Visible = true;
                btnActivate.Visible = false;
                txtSerialNumber.Text = objKey.SerialNumber;
                txtSerialNumber.ReadOnly = true;
                txtSerialNumber.Enabled = false;
                lblLicenseKeyMessage.Visible = false;
            }
            else
            {
                imgCheckMark.Visible = false;
                btnActivate.Visible = true;
                txtSerialNumber.Text = string.Empty;
                txtSerialNumber.ReadOnly = false;
                txtSerialNumber.Enabled = true;
                lblLicenseKeyMessage.Visible = true;
                lblLicenseKeyMessage.Text = "This product needs activated!";
            }
        }

        /// <summary>
        /// Sends the typed serial number and the server's machine name to the activation web
        /// service. The two reply strings tested below are reported as errors. Any other reply is
        /// taken as the activation code: "code:machine" is encrypted and saved with the serial
        /// number and code for this control path, and ValidateLicense then re-reads it to refresh
        /// the panel.
        /// </summary>
        protected void btnActivate_Click(object sender, System.EventArgs e)
        {

            com.lansaro.www.ActivationCode webService = new com.lansaro.www.ActivationCode();
            string strSerialNumber = string.Empty;
            string strDomainName = Server.MachineName;
            string strActivationCode = string.Empty;
            string strTempEncrypt = string.Empty;
            string strEncryptedKey = string.Empty;

            if (ValidateSerialNumber())
            {
                strSerialNumber = txtSerialNumber.Text.Trim();
                strActivationCode = webService.GetActivationCode(strSerialNumber, strDomainName);
                if (strActivationCode == "LIMIT_REACHED")
                {
                    lblLicenseKeyMessage.Visible = true;
                    lblLicenseKeyMessage.Text = "You've reach the licensed number of activations.";
                    return;
                }
                if (strActivationCode == "INVALID_SN")
                {
                    lblLicenseKeyMessage.Visible = true;
                    lblLicenseKeyMessage.Text = "The serial number was not found.";
                    return;
                }
                // The machine name goes into the encrypted text together with the code returned by
                // the service.
                strTempEncrypt = strActivationCode + ":" + strDomainName;
                strEncryptedKey = licenseCS.Encrypt(strTempEncrypt);
                licenseCS.SaveLicenseKey(strSerialNumber, strActivationCode, strEncryptedKey, ControlPath);
                ValidateLicense();
            }
        }

        #endregion


        #endregion

        #region General Functions
        /// <summary>
        /// Reloads this module's records into colOwnDynaLinks. The first record decides the mode
        /// and the referenced module; in mode 1 that module's links are also loaded into
        /// colDynamicDynaLinks. With no records, the mode and referenced ID keep their current
        /// values.
        /// </summary>
        private void GetTabModuleDynaLinks()
        {
            colOwnDynaLinks = mainCS.GetTabModuleDynaLinks(ModuleId);
            if (colOwnDynaLinks.Count > 0)
            {
                mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)colOwnDynaLinks[0];
                intModeID = objTemp.ModeID;
                lngReferencedModuleID = objTemp.ReferencedModuleID;
                if (intModeID == 1)
                {
                    colDynamicDynaLinks = mainCS.GetTabModuleDynaLinks(lngReferencedModuleID);
                }
            }
        }

        /// <summary>
        /// Used only on the first visit: sets up the controls for the stored mode, mirroring
        /// radReferencePage_CheckedChanged for mode 1 and radCustomLinks_CheckedChanged for other
        /// modes.
        /// </summary>
        private void InitEditMainForm()
        {
            if (intModeID == 1)
            {
                ReferencedPageControlsEnable(true);
                CustomPageControlsEnable(false);
                PopulateReferencedPagesDropDown(lngReferencedModuleID);
            }
            else
            {
                ReferencedPageControlsEnable(false);
                CustomPageControlsEnable(true);
                PopulateCustomLinks(true);
                PopulatePagesCopyDropDown(lngReferencedModuleID);
                PopulateCustomPagesDropDown(0);
            }
        }

        /// <summary>
        /// Linear search by link ID. When nothing matches it returns a newly constructed object,
        /// never null, so callers can read its properties without a null check.
        /// </summary>
        private mainCS.DynaLinkClass GetDynaLinkFromCollection(SortedList colTemp, long lngDynaLinkID)
        {
            for (int i = 0; i < colTemp.Count; i++)
            {
                mainCS.DynaLinkClass objTemp = (mainCS.DynaLinkClass)colTemp[i];

                if (objTemp.DynaLinkID == lngDynaLinkID)
                {
                    return objTemp;
                }
            }
            return new mainCS.DynaLinkClass();
        }
        #endregion
        #endregion


        #region Web Form Designer generated code

        /// <summary>
        /// Page_Load is attached here, before base.OnInit, so it is in place when the Load event is
        /// raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion
    }
}

-- DynaLinks: the module's table and procedures (PostgreSQL)

CREATE TABLE DynaLinks (
    DynaLinkID serial PRIMARY KEY,
    ModuleID int NOT NULL,
    ModeID int NOT NULL,
    ReferencedModuleID int NOT NULL DEFAULT 0,
    CustomLinkTypeID int NOT NULL DEFAULT 0,
    CustomTitle text DEFAULT '',
    CustomIntTabID int NOT NULL DEFAULT 0,
    CustomExtURL text DEFAULT '',
    CustomFolderID int NOT NULL DEFAULT 0,
    CustomFileID int NOT NULL DEFAULT 0,
    CustomAlt text DEFAULT '',
    CustomExtWin boolean NOT NULL DEFAULT false,
    CustomOrder int NOT NULL DEFAULT 0
);

CREATE FUNCTION TALSAVIK_GetTabModuleDynaLinks(p_ModuleID bigint)
RETURNS TABLE (DynaLinkID int, ModuleID int, ModeID int, ReferencedModuleID int, CustomLinkTypeID int, CustomTitle text,
    CustomIntTabID int, CustomIntTabPath text, CustomExtURL text, CustomFolderID int, FolderPath text,
    CustomFileID int, FileName text, CustomAlt text, CustomExtWin boolean, CustomOrder int) AS $$
    SELECT d.DynaLinkID, d.ModuleID, d.ModeID, d.ReferencedModuleID, d.CustomLinkTypeID, d.CustomTitle,
        d.CustomIntTabID, COALESCE(t.TabPath, ''), d.CustomExtURL, d.CustomFolderID, COALESCE(f.FolderPath, ''),
        d.CustomFileID, COALESCE(fi.FileName, ''), d.CustomAlt, d.CustomExtWin, d.CustomOrder
    FROM DynaLinks d
    LEFT JOIN Tabs t ON t.TabID = d.CustomIntTabID
    LEFT JOIN Folders f ON f.FolderID = d.CustomFolderID
    LEFT JOIN Files fi ON fi.FileID = d.CustomFileID
    WHERE d.ModuleID = p_ModuleID
    ORDER BY d.CustomOrder, d.DynaLinkID
$$ LANGUAGE sql;

CREATE FUNCTION TALSAVIK_GetTabModulesWithCustomLinks(p_ModuleID bigint, p_PortalID bigint)
RETURNS TABLE (ModuleID int, CustomTitle text, PaneName text) AS $$
    SELECT DISTINCT ON (tm.ModuleID) tm.ModuleID, t.TabName, tm.PaneName
    FROM TabModules tm
    JOIN Tabs t ON t.TabID = tm.TabID
    WHERE t.PortalID = p_PortalID AND NOT t.IsDeleted AND tm.ModuleID <> p_ModuleID
        AND EXISTS (SELECT 1 FROM DynaLinks d WHERE d.ModuleID = tm.ModuleID AND d.ModeID = 2)
    ORDER BY tm.ModuleID, t.TabOrder
$$ LANGUAGE sql;

CREATE FUNCTION TALSAVIK_GetTabs(p_PortalID bigint)
RETURNS TABLE (TabID int, TabName text) AS $$
    SELECT t.TabID, t.TabName FROM Tabs t
    WHERE t.PortalID = p_PortalID AND NOT t.IsDeleted
    ORDER BY t.TabOrder
$$ LANGUAGE sql;

CREATE FUNCTION TALSAVIK_SaveDynaLink(p_DynaLinkID bigint, p_ModuleID bigint, p_ModeID int, p_ReferencedModuleID bigint,
    p_CustomLinkTypeID int, p_CustomTitle text, p_CustomIntTabID bigint, p_CustomExtURL text, p_CustomFolderID bigint,
    p_CustomFileID bigint, p_CustomAlt text, p_CustomExtWin boolean)
RETURNS void AS $$
BEGIN
    IF p_DynaLinkID = 0 THEN
        INSERT INTO DynaLinks (ModuleID, ModeID, ReferencedModuleID, CustomLinkTypeID, CustomTitle, CustomIntTabID,
            CustomExtURL, CustomFolderID, CustomFileID, CustomAlt, CustomExtWin, CustomOrder)
        SELECT p_ModuleID, p_ModeID, p_ReferencedModuleID, p_CustomLinkTypeID, p_CustomTitle, p_CustomIntTabID,
            p_CustomExtURL, p_CustomFolderID, p_CustomFileID, p_CustomAlt, p_CustomExtWin, COALESCE(MAX(d.CustomOrder), 0) + 1
        FROM DynaLinks d WHERE d.ModuleID = p_ModuleID;
    ELSE
        UPDATE DynaLinks SET ModeID = p_ModeID, ReferencedModuleID = p_ReferencedModuleID, CustomLinkTypeID = p_CustomLinkTypeID,
            CustomTitle = p_CustomTitle, CustomIntTabID = p_CustomIntTabID, CustomExtURL = p_CustomExtURL,
            CustomFolderID = p_CustomFolderID, CustomFileID = p_CustomFileID, CustomAlt = p_CustomAlt, CustomExtWin = p_CustomExtWin
        WHERE DynaLinkID = p_DynaLinkID;
    END IF;
END
$$ LANGUAGE plpgsql;

-- A module holds one reference (ModeID 1) or its own links (ModeID 2): before a save, its reference goes,
-- and before a reference is saved, its own links too.
CREATE FUNCTION TALSAVIK_DeleteDynaLink(p_ModuleID bigint, p_ModeID int)
RETURNS void AS $$
    DELETE FROM DynaLinks WHERE ModuleID = p_ModuleID AND (ModeID = 1 OR p_ModeID = 1)
$$ LANGUAGE sql;

CREATE FUNCTION TALSAVIK_DeleteDynaLinkWithID(p_DynaLinkID bigint)
RETURNS void AS $$
    DELETE FROM DynaLinks WHERE DynaLinkID = p_DynaLinkID
$$ LANGUAGE sql;

-- Direction 1 swaps the link with the one before it, 2 with the one after it
CREATE FUNCTION TALSAVIK_MoveDynaLink(p_DynaLinkID bigint, p_Direction int)
RETURNS void AS $$
DECLARE
    r_Link DynaLinks;
    r_Other DynaLinks;
BEGIN
    SELECT * INTO r_Link FROM DynaLinks WHERE DynaLinkID = p_DynaLinkID;
    IF p_Direction = 1 THEN
        SELECT * INTO r_Other FROM DynaLinks WHERE ModuleID = r_Link.ModuleID AND CustomOrder < r_Link.CustomOrder ORDER BY CustomOrder DESC LIMIT 1;
    ELSE
        SELECT * INTO r_Other FROM DynaLinks WHERE ModuleID = r_Link.ModuleID AND CustomOrder > r_Link.CustomOrder ORDER BY CustomOrder LIMIT 1;
    END IF;
    IF FOUND THEN
        UPDATE DynaLinks SET CustomOrder = r_Other.CustomOrder WHERE DynaLinkID = r_Link.DynaLinkID;
        UPDATE DynaLinks SET CustomOrder = r_Link.CustomOrder WHERE DynaLinkID = r_Other.DynaLinkID;
    END IF;
END
$$ LANGUAGE plpgsql;

CREATE FUNCTION TALSAVIK_CopyDynaLinks(p_FromModuleID bigint, p_ToModuleID bigint)
RETURNS void AS $$
    DELETE FROM DynaLinks WHERE ModuleID = p_ToModuleID AND ModeID = 1;
    INSERT INTO DynaLinks (ModuleID, ModeID, ReferencedModuleID, CustomLinkTypeID, CustomTitle, CustomIntTabID,
        CustomExtURL, CustomFolderID, CustomFileID, CustomAlt, CustomExtWin, CustomOrder)
    SELECT p_ToModuleID, 2, 0, d.CustomLinkTypeID, d.CustomTitle, d.CustomIntTabID,
        d.CustomExtURL, d.CustomFolderID, d.CustomFileID, d.CustomAlt, d.CustomExtWin,
        (SELECT COALESCE(MAX(o.CustomOrder), 0) FROM DynaLinks o WHERE o.ModuleID = p_ToModuleID) + ROW_NUMBER() OVER (ORDER BY d.CustomOrder)
    FROM DynaLinks d WHERE d.ModuleID = p_FromModuleID AND d.ModeID = 2;
$$ LANGUAGE sql;

-- The portal's folders on which a role of the user, or all users (RoleID -1), has the permission;
-- FolderID -1 and FolderPath '' mean any folder
CREATE FUNCTION TALSAVIK_GetFolders(p_PortalID bigint, p_Permissions text, p_UserID bigint, p_FolderID bigint, p_FolderPath text)
RETURNS TABLE (FolderID int, FolderPath text) AS $$
    SELECT f.FolderID, f.FolderPath FROM Folders f
    WHERE f.PortalID = p_PortalID AND (p_FolderID = -1 OR f.FolderID = p_FolderID) AND (p_FolderPath = '' OR f.FolderPath = p_FolderPath)
        AND EXISTS (SELECT 1 FROM FolderPermission fp JOIN Permission p ON p.PermissionID = fp.PermissionID
            WHERE fp.FolderID = f.FolderID AND p.PermissionKey = p_Permissions AND fp.AllowAccess
                AND (fp.RoleID = -1 OR fp.RoleID IN (SELECT ur.RoleID FROM UserRoles ur WHERE ur.UserID = p_UserID)))
    ORDER BY f.FolderPath
$$ LANGUAGE sql;

CREATE FUNCTION TALSAVIK_GetFiles(p_PortalID bigint, p_FolderID bigint)
RETURNS TABLE (FileID int, FileName text) AS $$
    SELECT fi.FileID, fi.FileName FROM Files fi
    WHERE fi.PortalID = p_PortalID AND fi.FolderID = p_FolderID
    ORDER BY fi.FileName
$$ LANGUAGE sql;

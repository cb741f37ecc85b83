-- Stand-in for DotNetNuke's own database: only the tables and columns the module's
-- procedures read, under DNN's names, and a small sample site (portal 0).
CREATE TABLE Tabs (TabID int PRIMARY KEY, PortalID int NOT NULL, TabOrder int NOT NULL, TabName text NOT NULL, TabPath text NOT NULL, IsDeleted boolean NOT NULL DEFAULT false);
CREATE TABLE TabModules (TabModuleID serial PRIMARY KEY, TabID int NOT NULL, ModuleID int NOT NULL, PaneName text NOT NULL);
CREATE TABLE Folders (FolderID int PRIMARY KEY, PortalID int NOT NULL, FolderPath text NOT NULL);
CREATE TABLE Files (FileID int PRIMARY KEY, PortalID int NOT NULL, FolderID int NOT NULL, FileName text NOT NULL);
CREATE TABLE Permission (PermissionID int PRIMARY KEY, PermissionKey text NOT NULL);
CREATE TABLE FolderPermission (FolderPermissionID serial PRIMARY KEY, FolderID int NOT NULL, PermissionID int NOT NULL, RoleID int NOT NULL, AllowAccess boolean NOT NULL);
CREATE TABLE UserRoles (UserRoleID serial PRIMARY KEY, UserID int NOT NULL, RoleID int NOT NULL);

INSERT INTO Tabs VALUES
  (1, 0, 1, 'Home', '//Home', false),
  (2, 0, 2, 'About', '//About', false),
  (3, 0, 3, 'Team', '//About//Team', false),
  (4, 0, 4, 'Contact', '//Contact', false),
  (5, 0, 5, 'Old News', '//OldNews', true);
INSERT INTO TabModules (TabID, ModuleID, PaneName) VALUES
  (1, 1, 'ContentPane'), (2, 2, 'LeftPane'), (4, 3, 'RightPane');
INSERT INTO Folders VALUES (1, 0, ''), (2, 0, 'Images/'), (3, 0, 'Docs/'), (4, 0, 'Private/');
INSERT INTO Files VALUES
  (1, 0, 1, 'readme.txt'), (2, 0, 2, 'logo.gif'), (3, 0, 2, 'banner.jpg'),
  (4, 0, 3, 'guide.pdf'), (5, 0, 3, 'prices.pdf'), (6, 0, 4, 'salaries.xls');
INSERT INTO Permission VALUES (1, 'READ'), (2, 'WRITE');
-- role -1: all users; role 0: administrators; role 1: registered users
INSERT INTO FolderPermission (FolderID, PermissionID, RoleID, AllowAccess) VALUES
  (1, 1, -1, true), (2, 1, -1, true), (3, 1, 1, true), (3, 2, 0, true), (4, 1, 0, true), (4, 2, 1, true);
INSERT INTO UserRoles (UserID, RoleID) VALUES (1, 1);

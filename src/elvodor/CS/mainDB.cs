/*
 * Runs the module's stored procedures on a PostgreSQL database through Npgsql. Each adapter method
 * names one procedure and passes its arguments to one of two helpers: Fill, for queries that
 * return a table, or Execute, for writes that return a count. Both helpers build their command
 * with CreateCommand, which uses a new connection from the SiteSqlServer connection string and
 * adds the arguments as unnamed parameters, in order. Each call opens and disposes its own
 * connection, so calls share no state and the adapters need no setup.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace DotNetNuke.Modules.ElvoDor
{
    /// <summary>
    /// Data set of the module: one table a query, its columns those the procedure returns
    /// </summary>
    public class mainDB : DataSet
    {
        public class DynaLinksDataTable : DataTable
        {
        }

        public class TALSAVIK_GetFoldersDataTable : DataTable
        {
        }

        public class GetFilesDataTable : DataTable
        {
        }
    }
}

namespace DotNetNuke.Modules.ElvoDor.mainDBTableAdapters
{
    /// <summary>
    /// Calls the module's procedures on the site's database (connection string SiteSqlServer)
    /// </summary>
    public class TableAdapterBase
    {
        /// <summary>
        /// The connection is returned unopened, and the caller must dispose both the command and
        /// its connection. The parameters have no names, so their order alone binds them to the
        /// procedure's arguments. A null argument becomes DBNull.Value, which is how ADO.NET sends
        /// SQL NULL.
        /// </summary>
        protected static NpgsqlCommand CreateCommand(string strProcedure, object[] objParameters)
        {
            NpgsqlCommand lCommand = new NpgsqlCommand(strProcedure, new NpgsqlConnection(ConfigurationManager.ConnectionStrings["SiteSqlServer"].ConnectionString));
            lCommand.CommandType = CommandType.StoredProcedure;
            foreach (object objParameter in objParameters)
            {
                lCommand.Parameters.Add(new NpgsqlParameter { Value = objParameter ?? DBNull.Value });
            }
            return lCommand;
        }

        /// <summary>
        /// The new() constraint lets Fill create the typed table empty, so the data adapter then
        /// adds both the rows and the columns from the result set.
        /// </summary>
        protected static T Fill<T>(string strProcedure, params object[] objParameters) where T : DataTable, new()
        {
            T lDataTable = new T();
            // Disposing a command does not dispose its connection, so the connection needs a using
            // of its own.
            using (NpgsqlCommand lCommand = CreateCommand(strProcedure, objParameters))
            using (lCommand.Connection)
            {
                // There is no Open call here because a data adapter opens a closed connection for
                // the fill and closes it again afterwards.
                new NpgsqlDataAdapter(lCommand).Fill(lDataTable);
            }
            return lDataTable;
        }

        protected static int Execute(string strProcedure, params object[] objParameters)
        {
            using (NpgsqlCommand lCommand = CreateCommand(strProcedure, objParameters))
            using (lCommand.Connection)
            {
                // Unlike the adapter fill in Fill, ExecuteNonQuery needs an open connection.
                lCommand.Connection.Open();
                // The count is the one ExecuteNonQuery reports. The connection is disposed as the
                // return leaves the using blocks.
                return lCommand.ExecuteNonQuery();
            }
        }
    }

    public class DynaLinksTableAdapter : TableAdapterBase
    {
        public mainDB.DynaLinksDataTable GetTabModuleDynaLinks(long ModuleID)
        {
            return Fill<mainDB.DynaLinksDataTable>("TALSAVIK_GetTabModuleDynaLinks", ModuleID);
        }

        /// <summary>
        /// The arguments go in this order, for example (5, 0) sends 5 as the first parameter and 0
        /// as the second.
        /// </summary>
        public mainDB.DynaLinksDataTable GetTabModulesWithCustomLinks(long ModuleID, long PortalID)
        {
            return Fill<mainDB.DynaLinksDataTable>("TALSAVIK_GetTabModulesWithCustomLinks", ModuleID, PortalID);
        }

        public mainDB.DynaLinksDataTable GetTabs(long PortalID)
        {
            return Fill<mainDB.DynaLinksDataTable>("TALSAVIK_GetTabs", PortalID);
        }

        /// <summary>
        /// All twelve arguments must keep this order to match the procedure. CustomTitle,
        /// CustomExtURL and CustomAlt may be null, and then they arrive as SQL NULL.
        /// </summary>
        public int TALSAVIK_SaveDynaLink(long DynaLinkID, long ModuleID, int ModeID, long ReferencedModuleID, int CustomLinkTypeID, string CustomTitle, long CustomIntTabID, string CustomExtURL, long CustomFolderID, long CustomFileID, string CustomAlt, bool CustomExtWin)
        {
            return Execute("TALSAVIK_SaveDynaLink", DynaLinkID, ModuleID, ModeID, ReferencedModuleID, CustomLinkTypeID, CustomTitle, CustomIntTabID, CustomExtURL, CustomFolderID, CustomFileID, CustomAlt, CustomExtWin);
        }

        public int TALSAVIK_DeleteDynaLink(long ModuleID, int ModeID)
        {
            return Execute("TALSAVIK_DeleteDynaLink", ModuleID, ModeID);
        }

        public int TALSAVIK_DeleteDynaLinkWithID(long DynaLinkID)
        {
            return Execute("TALSAVIK_DeleteDynaLinkWithID", DynaLinkID);
        }

        public int TALSAVIK_MoveDynaLink(long DynaLinkID, int Direction)
        {
            return Execute("TALSAVIK_MoveDynaLink", DynaLinkID, Direction);
        }

        public int TALSAVIK_CopyDynaLinks(long FromModuleID, long ToModuleID)
        {
            return Execute("TALSAVIK_CopyDynaLinks", FromModuleID, ToModuleID);
        }
    }

    public class TALSAVIK_GetFoldersTableAdapter : TableAdapterBase
    {
        public mainDB.TALSAVIK_GetFoldersDataTable GetFolders(long PortalID, string Permissions, long UserID, long FolderID, string FolderPath)
        {
            return Fill<mainDB.TALSAVIK_GetFoldersDataTable>("TALSAVIK_GetFolders", PortalID, Permissions, UserID, FolderID, FolderPath);
        }
    }

    public class GetFilesTableAdapter : TableAdapterBase
    {
        public mainDB.GetFilesDataTable GetFiles(long PortalID, long FolderID)
        {
            return Fill<mainDB.GetFilesDataTable>("TALSAVIK_GetFiles", PortalID, FolderID);
        }
    }
}

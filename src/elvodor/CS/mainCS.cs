/*
 * Reads link, tab, folder and file rows through typed table adapters and copies each row into a
 * small data object. The objects are returned in SortedLists keyed by row position, so callers
 * enumerate them in query order. One link class serves three queries; each query fills only the
 * columns it selects and leaves the rest at their defaults. The class also builds 20-character
 * activation codes from a cryptographic random source, and it splits a decrypted license key of
 * the form code:machine into the two parts that licenseCS.IsLicenseValid compares.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;

/// <summary>
/// Main module
/// </summary>
namespace DotNetNuke.Modules.ElvoDor 
{
	/// <summary>
	/// Static helpers plus nested data classes whose properties read and write protected fields
	/// directly.
	/// </summary>
	public class mainCS
	{
        /// <summary>
        /// One link row; GetTabs and GetTabModulesWithCustomLinks also reuse it as a carrier,
        /// filling only a few properties.
        /// </summary>
        public class DynaLinkClass
        {
            /// <summary>
            /// No property validates or converts its value; all conversion from database columns
            /// happens in the loader methods.
            /// </summary>
            protected long lngDynaLinkID;
            protected long lngModuleID;
            protected long lngTabID;
            /// <summary>
            /// Starts at 1 rather than 0, so an object built without a ModeID column, as in GetTabs
            /// and GetTabModulesWithCustomLinks, reports 1.
            /// </summary>
            protected int intModeID = 1;
            protected long lngReferencedModuleID;
            protected int intCustomLinkTypeID;
            protected string strCustomTitle = string.Empty;
            protected long lngCustomIntTabID;
            protected string strCustomIntTabPath = string.Empty;
            protected string strCustomExtURL = string.Empty;
            /// <summary>
            /// The folder and file IDs sit beside display text filled from the FolderPath and
            /// FileName columns.
            /// </summary>
            protected long lngCustomFolderID;
            protected string strCustomFolderName = string.Empty;
            protected long lngCustomFileID;
            protected string strCustomFileName = string.Empty;
            protected string strCustomAlt = string.Empty;
            protected bool bolCustomExtWin;
            protected int intCustomOrder;
            protected string strPaneName = string.Empty;

            // Property DynaLinkID
            public long DynaLinkID
            {
                get
                {
                    return lngDynaLinkID;
                }
                set
                {
                    lngDynaLinkID = value;
                }
            }

            // Property ModuleID
            public long ModuleID
            {
                get
                {
                    return lngModuleID;
                }
                set
                {
                    lngModuleID = value;
                }
            }

            // Property TabID
            public long TabID
            {
                get
                {
                    return lngTabID;
                }
                set
                {
                    lngTabID = value;
                }
            }

            // Property ModeID
            public int ModeID
            {
                get
                {
                    return intModeID;
                }
                set
                {
                    intModeID = value;
                }
            }

            // Property ReferencedModuleID
            public long ReferencedModuleID
            {
                get
                {
                    return lngReferencedModuleID;
                }
                set
                {
                    lngReferencedModuleID = value;
                }
            }

            // Property CustomLinkTypeID
            public int CustomLinkTypeID
            {
                get
                {
                    return intCustomLinkTypeID;
                }
                set
                {
                    intCustomLinkTypeID = value;
                }
            }

            // Property CustomTitle
            public string CustomTitle
            {
                get
                {
                    return strCustomTitle;
                }
                set
                {
                    strCustomTitle = value;
                }
            }

            // Property CustomIntTabID
            public long CustomIntTabID
            {
                get
                {
                    return lngCustomIntTabID;
                }
                set
                {
                    lngCustomIntTabID = value;
                }
            }

            // Property CustomIntTabPath
            public string CustomIntTabPath
            {
                get
                {
                    return strCustomIntTabPath;
                }
                set
                {
                    strCustomIntTabPath = value;
                }
            }

            // Property CustomExtURL
            public string CustomExtURL
            {
                get
                {
                    return strCustomExtURL;
                }
                set
                {
                    strCustomExtURL = value;
                }
            }

            // Property CustomFolderID
            public long CustomFolderID
            {
                get
                {
                    return lngCustomFolderID;
                }
                set
                {
                    lngCustomFolderID = value;
                }
            }

            // Property CustomFolderName
            public string CustomFolderName
            {
                get
                {
                    return strCustomFolderName;
                }
                set
                {
                    strCustomFolderName = value;
                }
            }

            // Property CustomFileID
            public long CustomFileID
            {
                get
                {
                    return lngCustomFileID;
                }
                set
                {
                    lngCustomFileID = value;
                }
            }

            // Property CustomFileName
            public string CustomFileName
            {
                get
                {
                    return strCustomFileName;
                }
                set
                {
                    strCustomFileName = value;
                }
            }

            // Property CustomAlt
            public string CustomAlt
            {
                get
                {
                    return strCustomAlt;
                }
                set
                {
                    strCustomAlt = value;
                }
            }

            // Property CustomExtWin
            public bool CustomExtWin
            {
                get
                {
                    return bolCustomExtWin;
                }
                set
                {
                    bolCustomExtWin = value;
                }
            }

            // Property CustomOrder
            public int CustomOrder
            {
                get
                {
                    return intCustomOrder;
                }
                set
                {
                    intCustomOrder = value;
                }
            }

            // Property PaneName
            public string PaneName
            {
                get
                {
                    return strPaneName;
                }
                set
                {
                    strPaneName = value;
                }
            }

        }
		
        /// <summary>
        /// Loads every link row for the given module and maps each column to a DynaLinkClass; TabID
        /// and PaneName are not filled here and stay 0 and empty. Numeric and boolean columns go
        /// through Convert, which throws on a DBNull value, while text columns read as empty
        /// strings when null.
        /// </summary>
        public static SortedList GetTabModuleDynaLinks(long lngModuleID)
        {
            SortedList lSortedList = new SortedList();
            mainDBTableAdapters.DynaLinksTableAdapter lDab = new mainDBTableAdapters.DynaLinksTableAdapter();
            mainDB.DynaLinksDataTable lDataTable = lDab.GetTabModuleDynaLinks(lngModuleID);

            for (int i = 0; i < lDataTable.Rows.Count; i++)
            {
				
                System.Data.DataRow lDataRow = lDataTable.Rows[i];                	

                DynaLinkClass lobjDynaLink = new DynaLinkClass();
                lobjDynaLink.DynaLinkID = Convert.ToInt64(lDataRow["DynaLinkID"]);
                lobjDynaLink.ModuleID = Convert.ToInt64(lDataRow["ModuleID"]);                
                // Overwrites the default of 1 with the stored mode.
                lobjDynaLink.ModeID = Convert.ToInt32(lDataRow["ModeID"]);
                lobjDynaLink.ReferencedModuleID = Convert.ToInt64(lDataRow["ReferencedModuleID"]);
                lobjDynaLink.CustomLinkTypeID = Convert.ToInt32(lDataRow["CustomLinkTypeID"]);
                lobjDynaLink.CustomTitle = lDataRow["CustomTitle"].ToString();
                lobjDynaLink.CustomIntTabID = Convert.ToInt64(lDataRow["CustomIntTabID"]);
                lobjDynaLink.CustomIntTabPath = lDataRow["CustomIntTabPath"].ToString();
                // Collapses doubled slashes in a single non-overlapping pass: "a//b" becomes
                // "a/b", but "a///b" becomes "a//b".
                lobjDynaLink.CustomIntTabPath = lobjDynaLink.CustomIntTabPath.Replace("//", "/");
                lobjDynaLink.CustomExtURL = lDataRow["CustomExtURL"].ToString();
                lobjDynaLink.CustomFolderID = Convert.ToInt64(lDataRow["CustomFolderID"]);
                // The folder name comes from the FolderPath column, not from a column named after
                // the property.
                lobjDynaLink.CustomFolderName = lDataRow["FolderPath"].ToString();
                lobjDynaLink.CustomFileID = Convert.ToInt64(lDataRow["CustomFileID"]);
                // Likewise, the file name comes from the FileName column.
                lobjDynaLink.CustomFileName = lDataRow["FileName"].ToString();
                lobjDynaLink.CustomAlt = lDataRow["CustomAlt"].ToString();
                lobjDynaLink.CustomExtWin = Convert.ToBoolean(lDataRow["CustomExtWin"]);
                lobjDynaLink.CustomOrder = Convert.ToInt32(lDataRow["CustomOrder"]);

                // The key is the row index, 0 to Count-1, so sorting by key keeps query order and
                // no key can repeat.
                lSortedList.Add(i, lobjDynaLink);

            }

            return lSortedList;

        }
        /// <summary>
        /// An ID paired with a folder path, as filled by GetFolders.
        /// </summary>
        public class FolderClass
        {
            protected long lngFolderID;
            protected string strFolderPath = string.Empty;

            // Property FolderID
            public long FolderID
            {
                get
                {
                    return lngFolderID;
                }
                set
                {
                    lngFolderID = value;
                }
            }

            // Property FolderPath
            public string FolderPath
            {
                get
                {
                    return strFolderPath;
                }
                set
                {
                    strFolderPath = value;
                }
            }

        }

        /// <summary>
        /// An ID paired with a file name, as filled by GetFiles.
        /// </summary>
        public class FileClass
        {
            protected long lngFileID;
            protected string strFileName = string.Empty;

            // Property FileID
            public long FileID
            {
                get
                {
                    return lngFileID;
                }
                set
                {
                    lngFileID = value;
                }
            }

            // Property FileName
            public string FileName
            {
                get
                {
                    return strFileName;
                }
                set
                {
                    strFileName = value;
                }
            }

        }

        /// <summary>
        /// Runs the adapter's query for the given module and portal and keeps only ModuleID,
        /// CustomTitle and PaneName; every other property keeps its default, such as ModeID 1.
        /// </summary>
        public static SortedList GetTabModulesWithCustomLinks(long lngModuleID, long lngPortalID)
        {
            SortedList lSortedList = new SortedList();
            mainDBTableAdapters.DynaLinksTableAdapter lDab = new mainDBTableAdapters.DynaLinksTableAdapter();
            mainDB.DynaLinksDataTable lDataTable = lDab.GetTabModulesWithCustomLinks(lngModuleID, lngPortalID);

            for (int i = 0; i < lDataTable.Rows.Count; i++)
            {

                System.Data.DataRow lDataRow = lDataTable.Rows[i];

                DynaLinkClass lobjDynaLink = new DynaLinkClass();                
                lobjDynaLink.ModuleID = Convert.ToInt64(lDataRow["ModuleID"]);
                lobjDynaLink.CustomTitle = lDataRow["CustomTitle"].ToString();
                lobjDynaLink.PaneName = lDataRow["PaneName"].ToString();

                lSortedList.Add(i, lobjDynaLink);

            }

            return lSortedList;

        }

        
        /// <summary>
        /// Lists a portal's tabs; the tab name goes into CustomTitle because DynaLinkClass has no
        /// name property of its own.
        /// </summary>
        public static SortedList GetTabs(int intPortalID)
        {
            SortedList lSortedList = new SortedList();
            mainDBTableAdapters.DynaLinksTableAdapter lDab = new mainDBTableAdapters.DynaLinksTableAdapter();
            mainDB.DynaLinksDataTable lDataTable = lDab.GetTabs(intPortalID);

            for (int i = 0; i < lDataTable.Rows.Count; i++)
            {

                System.Data.DataRow lDataRow = lDataTable.Rows[i];

                DynaLinkClass lobjDynaLink = new DynaLinkClass();
                lobjDynaLink.TabID = Convert.ToInt64(lDataRow["TabID"]);
                // Callers reading tab names from this list must use CustomTitle.
                lobjDynaLink.CustomTitle = lDataRow["TabName"].ToString();

                lSortedList.Add(i, lobjDynaLink);

            }

            return lSortedList;

        }
        /// <summary>
        /// Lists the folders the adapter returns for the portal and user; the remaining query
        /// arguments are fixed values passed as they are.
        /// </summary>
        public static SortedList GetFolders(int intPortalID, int intUserID)
        {
            SortedList lSortedList = new SortedList();
            mainDBTableAdapters.TALSAVIK_GetFoldersTableAdapter lDab = new mainDBTableAdapters.TALSAVIK_GetFoldersTableAdapter();
            mainDB.TALSAVIK_GetFoldersDataTable lDataTable = lDab.GetFolders(intPortalID, "READ", intUserID, -1, "");

            for (int i = 0; i < lDataTable.Rows.Count; i++)
            {

                System.Data.DataRow lDataRow = lDataTable.Rows[i];

                FolderClass lobjFolder = new FolderClass();
                lobjFolder.FolderID = Convert.ToInt64(lDataRow["FolderID"]);
                lobjFolder.FolderPath = lDataRow["FolderPath"].ToString();
                // An empty path is shown as "Root", so callers comparing paths from this list see
                // "Root" and not the empty string.
                if (lobjFolder.FolderPath == string.Empty)
                {
                    lobjFolder.FolderPath = "Root";
                }

                lSortedList.Add(i, lobjFolder);

            }

            return lSortedList;

        }

        /// <summary>
        /// Lists one folder's files in a portal as ID and name pairs, keyed by row index like the
        /// other lists.
        /// </summary>
        public static SortedList GetFiles(int intPortalID, int intFolderID)
        {
            SortedList lSortedList = new SortedList();
            mainDBTableAdapters.GetFilesTableAdapter lDab = new mainDBTableAdapters.GetFilesTableAdapter();
            mainDB.GetFilesDataTable lDataTable = lDab.GetFiles(intPortalID, intFolderID);

            for (int i = 0; i < lDataTable.Rows.Count; i++)
            {

                System.Data.DataRow lDataRow = lDataTable.Rows[i];

                FileClass lobjFile = new FileClass();
                lobjFile.FileID = Convert.ToInt64(lDataRow["FileID"]);
                lobjFile.FileName = lDataRow["FileName"].ToString();

                lSortedList.Add(i, lobjFile);

            }

            return lSortedList;

        }

        /// <summary>
        /// Builds a 20-character code from digits and capital letters. Each character is drawn from
        /// codes starting at 48, and a draw landing in the punctuation gap between '9' and 'A' is
        /// replaced by a letter-only draw.
        /// </summary>
        public static string GenerateActivationCode()
        {
            int i = 0;
            string s1 = string.Empty;
            // One cryptographic generator serves all 20 draws.
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            for (int j = 1; j <= 20; j++)
            {
                // this is a bounded loop, exits after 20
                i = NextRandomInt(rng, 48, 90);
                // pick again if we are not within the range of
                // 1-9, A-Z, or within range of 65-90 for ascii
                if (i >= 58 & i <= 64)
                {
                    // For example, a first draw of 60, the character '<', is discarded, and the
                    // replacement starts at 65, so it is always a letter.
                    i = NextRandomInt(rng, 65, 90);
                }
                // Convert.ToChar maps the code straight to its character: 48 gives '0' and 65
                // gives 'A'.
                s1 = s1 + Convert.ToChar(i);
            }

            return s1;
        }

        /// <summary>
        /// Returns a value from minValue up to but not including maxValue, using one random byte
        /// per attempt. Bytes at or above the largest multiple of the range are redrawn so that
        /// each remainder is equally likely. For 48 and 90 the range is 42 and the limit is 256 - 4
        /// = 252, so bytes 252 to 255 are redrawn and the rest give 48 + byte % 42. The range must
        /// be between 1 and 256; a range of zero divides by zero in the modulo.
        /// </summary>
        private static int NextRandomInt(RandomNumberGenerator rng, int minValue, int maxValue)
        {
            int range = maxValue - minValue;
            int limit = 256 - (256 % range);
            byte[] bytes = new byte[1];
            do
            {
                rng.GetBytes(bytes);
            }
            while (bytes[0] >= limit);
            // For example, with 65 and 90, a byte of 103 gives 65 + 103 % 25 = 68, the letter 'D'.
            return minValue + (bytes[0] % range);
        }

        /// <summary>
        /// Returns the text before the first colon of the decrypted key, or an empty string if
        /// there is no colon: "ABC:WEB01" gives "ABC" and ":WEB01" gives "". A null key throws on
        /// IndexOf.
        /// </summary>
        public static string GetActivationCode(string strDecryptedKey)
        {
            string lstrActivationCode = string.Empty;
            int posHyphen = 0;
            posHyphen = strDecryptedKey.IndexOf(":");

            if (posHyphen >= 0)
            {
                lstrActivationCode = strDecryptedKey.Substring(0, posHyphen);
            }

            return lstrActivationCode;
        }

        /// <summary>
        /// Returns everything after the first colon: "ABC:WEB01" gives "WEB01" and "A:B:C" gives
        /// "B:C". A key without a colon, including the empty result of a failed decryption, gives
        /// "".
        /// </summary>
        public static string GetMachineName(string strDecryptedKey)
        {
            string lstrMachineName = string.Empty;
            int posHyphen = 0;
            posHyphen = strDecryptedKey.IndexOf(":");

            if (posHyphen >= 0)
            {
                // The length counts the characters after the colon; for "ABC:WEB01" the colon is
                // at position 3, so the length is 9 - 3 - 1 = 5.
                lstrMachineName = strDecryptedKey.Substring(posHyphen + 1, strDecryptedKey.Length - posHyphen-1);
            }

            return lstrMachineName;
        }


	}
}

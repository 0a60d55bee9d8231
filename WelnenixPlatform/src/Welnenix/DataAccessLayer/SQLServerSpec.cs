/*
 * Wraps SQL Server administration in nested static helper classes: SQLGeneral for server facts,
 * file-system listings and Windows service control, SQLSecurity for logins, users, roles and
 * permissions, SQLDatabase for creating, attaching, copying and maintaining databases, and
 * SQLTable for table-level work. SQLWelnenixSpec builds on all four to set up the shared database,
 * create or attach practice databases, migrate databases from a legacy instance, and run upgrade
 * scripts whose applied versions are stored in a SQLScriptVersioning table. Most methods build a
 * new DB_Default from the credential they receive, run one or more statements, and turn a FAILED
 * result into false, null or an empty value. Some paths throw, and others show message boxes
 * through ValleRiaReflect. The static upgrade flag ties ExecuteConversion_2011_Update_Script to a
 * later call of ExecuteWelnenix_2011_18_005_WorkArroundScriptFixCall, so those two must run in
 * that order within one process.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Data.SqlClient;
using System.Data;
using Welnenix.Platform.Utilities;
using Welnenix.Platform;
using System.Net;
using Welnenix.Platform.Delegates;

using lsSQLScriptPractice = Welnenix.DataAccessLayer.ResourceHelper.SQLPracticeScriptName_StoredSproc;

namespace Welnenix.DataAccessLayer
{
    /// <summary>
    /// Holds no instance state. Its only mutable static field is the upgrade flag in
    /// SQLWelnenixSpec; everything else is either a constant or local to a call.
    /// </summary>
    public static class SQLServerSpec
    {
        #region Spec Classifications

        /// <summary>
        /// Server-wide queries that do not depend on a particular application database, plus start
        /// and stop control of the SQL Server Windows service.
        /// </summary>
        public static class SQLGeneral
        {
            /// <summary>
            /// Returns the folder that holds the first file of the named database, or of master
            /// when the name is invalid or the database does not exist. For example, a stored
            /// filename of D:\SQLData\master.mdf yields D:\SQLData. The result has no trailing
            /// backslash, so callers add "\\" before a file name. It returns false only when no
            /// filename could be read.
            /// </summary>
            public static bool SQLServerDefaultPath(DataType.SQLLoginCredential credential, string DatabaseName, out string DefaultPath)
            {
                // The out value is assigned before any query so that it is empty, not unassigned,
                // on every false return.
                DefaultPath = string.Empty;
                string tempPath = string.Empty;

                DB_Default db = DB_Default.Create(credential);

                // If the user specifies a Database name and that database is valid
                if (DataTypeValidation.IsValidDatabaseName(DatabaseName) && SQLDatabase.DatabaseExists(credential, DatabaseName))
                {
                    // Then Get the path of the specified database

                    // filename alias exists in both sql versions 2000 and 2005 and even in 2008
                    string sqlGetDatabasePath = string.Format("SELECT filename FROM [{0}]..sysfiles", DatabaseName.Replace("]", "]]"));
                    // Because this is a scalar query, only one filename comes back. A database
                    // whose files sit in several folders is therefore reported with the folder of
                    // whichever row the server returns first.
                    DataType.ESRetVal esfnGetDbPath = db.RunSQLCommandTextExecuteScalar(sqlGetDatabasePath);

                    // Any other result, such as no row or a failed query, leaves tempPath empty,
                    // and the method then returns false.
                    if (esfnGetDbPath.Type == DataType.ESRetValEnum.VALUE_FETCHED)
                    {
                        tempPath = esfnGetDbPath.Value;
                    }
                }
                else
                {
                    // Otherwise if the database is not specified in the arguments
                    // or the database name is invalid, then return the master databases path

                    // filename alias exists in both sql versions 2000 and 2005 and even in 2008
                    string sqlGetMasterPath = "SELECT filename FROM master..sysfiles where [name]='master'";
                    DataType.ESRetVal esfnGetMasterPath = db.RunSQLCommandTextExecuteScalar(sqlGetMasterPath);

                    // The master fallback uses the same rule: only a fetched value counts. A
                    // failure here also ends in a false return.
                    if (esfnGetMasterPath.Type == DataType.ESRetValEnum.VALUE_FETCHED)
                    {
                        tempPath = esfnGetMasterPath.Value;
                    }
                }

                if (!string.IsNullOrEmpty(tempPath))
                {
                    // Cuts at the last backslash. For example, D:\SQLData\Clinic.dat becomes
                    // D:\SQLData.
                    int lastIndex = tempPath.LastIndexOf('\\');
                    // A filename with no backslash is returned whole rather than cut to an empty
                    // string.
                    if (lastIndex >= 0)
                    {
                        tempPath = tempPath.Remove(lastIndex);
                    }

                    DefaultPath = tempPath;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets the major version with a timeout of 5 and multiplies it by ten, so that it
            /// matches the numeric values of DataType.SQLServerVersion. DatabaseRaiseCompatibility
            /// passes those values directly as compatibility levels. An unreachable server gives 0,
            /// which raises the exception below instead of returning a value.
            /// </summary>
            public static DataType.SQLServerVersion SQLServerVersion(DataType.SQLLoginCredential credential)
            {
                int iSQLVersion = SQLServerVersionInt(credential, 5);

                // Worked example: ProductVersion 10.50.x gives major 10, which becomes 100. Major
                // 9 becomes 90.
                iSQLVersion *= 10; // this is to match the enum of SQLServerVersion

                // Version 0 means the query failed. CheckSQLServerForLegacyWelnenixInstance
                // matches this exact message text to stay silent.
                if (iSQLVersion == 0)
                {
                    throw new Exception("Version 0 is Not a Correct Version");
                }

                try
                {
                    // Enum.Parse accepts the numeric text form, so "100" resolves to the member
                    // whose value is 100.
                    return (DataType.SQLServerVersion)Enum.Parse(typeof(DataType.SQLServerVersion), iSQLVersion.ToString());
                }
                catch (Exception)
                {
                    throw new Exception(string.Format("Failure to Retrieve SQL Server Version Information - SQL Server Unsuported - Version Str {0}", iSQLVersion));
                }
            }

            /// <summary>
            /// True for every version above SQL_SERVER_2005. For SQL_SERVER_2005 itself it is true
            /// only when ProductLevel reads SP followed by a number of 3 or more. Older versions, a
            /// null SMO server and levels such as RTM all give false. Exceptions from
            /// SQLServerVersion are not caught here and reach the caller.
            /// </summary>
            public static bool IsSQLServer2005SP3OrHigher(DataType.SQLLoginCredential credential)
            {
                DataType.SQLServerVersion ver = SQLServerVersion(credential);

                if (ver > DataType.SQLServerVersion.SQL_SERVER_2005)
                {
                    // SQL Server 2008 is returned true
                    return true;
                }
                else if (ver == DataType.SQLServerVersion.SQL_SERVER_2005)
                {

                    // Check for SQL Server 2005 SP3
                    Server server = DataType.ConvertCredentialToSMOServer(credential);

                    // The credential-to-SMO conversion can produce null. That is treated as "not
                    // SP3" rather than as an error.
                    if (server == null)
                    {
                        return false;
                    }

                    // ProductLevel holds text such as SP2 or RTM.
                    string servicePackname = server.ProductLevel;

                    if (servicePackname.StartsWith("SP"))
                    {
                        try
                        {
                            // SP3 parses to 3 and gives true, and SP2 gives false. A suffix that
                            // is not a number, for example SP3a, makes int.Parse throw, which the
                            // catch turns into false.
                            return (int.Parse(servicePackname.Substring("SP".Length)) >= 3);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Lists the drive values that xp_fixeddrives reports for the server machine, not the
            /// client. A failed call gives an empty array, not null.
            /// </summary>
            public static string[] SQLServerFixedDisks(DataType.SQLLoginCredential credential)
            {
                DB_Default db = DB_Default.Create(credential);

                string sql = "EXEC master..xp_fixeddrives";
                DataType.DSRetVal results = db.RunSQLTextFillDataSet(sql);

                List<string> lstDrives = new List<string>();

                if (results.IsValidValue)
                {
                    foreach (DataRow row in results.Value.Tables[0].Rows)
                    {
                        lstDrives.Add(row["drive"].ToString());
                    }
                }

                return lstDrives.ToArray();
            }

            /// <summary>
            /// Lists the immediate subfolders of a folder on the server machine. xp_dirtree with
            /// depth 1 and file flag 1 returns one row per child, with file = 0 for folders and 1
            /// for files. Single quotes in the path are doubled, so D:\O'Data becomes 'D:\O''Data'
            /// inside the literal.
            /// </summary>
            public static string[] SQLServerGetDirectoriesInPath(DataType.SQLLoginCredential credential, string Path)
            {
                DB_Default db = DB_Default.Create(credential);

                string SourcePath = Path.Replace("'", "''"); ; // Fix up the arguments to have proper escape sequence

                string sql = string.Format("EXEC master..xp_dirtree '{0}', 1, 1", SourcePath);
                DataType.DSRetVal results = db.RunSQLTextFillDataSet(sql);

                List<string> lstDirs = new List<string>();

                if (results.IsValidValue)
                {
                    foreach (DataRow row in results.Value.Tables[0].Rows)
                    {
                        // Keeps only folder rows. SQLServerGetFilesInPath runs the identical query
                        // and keeps the other rows, so a change to the query should be made in
                        // both methods.
                        if (row["file"].ToString() == "0")
                        {
                            lstDirs.Add(row["subdirectory"].ToString());
                        }
                    }
                }

                return lstDirs.ToArray();
            }

            /// <summary>
            /// Same xp_dirtree call as SQLServerGetDirectoriesInPath, keeping only rows where file
            /// = 1, that is the files directly in the folder. Gives an empty array on failure.
            /// </summary>
            public static string[] SQLServerGetFilesInPath(DataType.SQLLoginCredential credential, string Path)
            {
                DB_Default db = DB_Default.Create(credential);

                string SourcePath = Path.Replace("'", "''"); ; // Fix up the arguments to have proper escape sequence

                string sql = string.Format("EXEC master..xp_dirtree '{0}', 1, 1", SourcePath);
                DataType.DSRetVal results = db.RunSQLTextFillDataSet(sql);

                List<string> lstDirs = new List<string>();

                if (results.IsValidValue)
                {
                    foreach (DataRow row in results.Value.Tables[0].Rows)
                    {
                        if (row["file"].ToString() == "1")
                        {
                            lstDirs.Add(row["subdirectory"].ToString());
                        }
                    }
                }

                return lstDirs.ToArray();
            }

            /// <summary>
            /// Reads the version attribute row of sp_server_info and strips tab characters from it.
            /// Gives an empty string when the call fails.
            /// </summary>
            public static string SQLServerVersionStr(DataType.SQLLoginCredential credential)
            {
                DB_Default db = DB_Default.Create(credential);

                string sql = "EXEC sp_server_info @attribute_id = 2";
                DataType.DSRetVal results = db.RunSQLTextFillDataSet(sql);

                string strValue = string.Empty;

                if (results.IsValidValue)
                {
                    // Only the first row of the first table is read.
                    strValue = results.Value.Tables[0].Rows[0]["attribute_value"].ToString();
                    strValue = strValue.Replace("\t", "");
                }

                return strValue;
            }

            /// <summary>
            /// Returns the major version number, or 0 when no value came back. ProductVersion
            /// arrives as CHAR(20) padded with spaces, for example "10.50.1600.1        ". The text
            /// before the first dot is "10", which parses to 10. A value with no numeric first part
            /// would make int.Parse throw to the caller.
            /// </summary>
            public static int SQLServerVersionInt(DataType.SQLLoginCredential credential, int Timeout)
            {
                DB_Default db = DB_Default.Create(credential, Timeout);
                // The same Timeout is given to the factory and also set as the command timeout.
                db.Timeout_Command = Timeout;

                string sql = "SELECT CONVERT(char(20), SERVERPROPERTY('ProductVersion'))";
                DataType.ESRetVal esfn = db.RunSQLCommandTextExecuteScalar(sql);

                if (esfn.Type == DataType.ESRetValEnum.VALUE_FETCHED)
                {
                    return int.Parse(esfn.Value.Split('.')[0]);
                }

                return 0;
            }

            /// <summary>
            /// Treats the server as reachable when listing sys.databases returns at least one name.
            /// A Timeout of 0 or less uses the overload that sets no timeout. A null or empty list
            /// means not connected.
            /// </summary>
            public static bool SQLServerCheckConnection(DataType.SQLLoginCredential credential, int Timeout)
            {
                string[] databases = null;

                if (Timeout <= 0)
                {
                    databases = SQLDatabase.DatabasesListAll(credential);
                }
                else
                {
                    databases = SQLDatabase.DatabasesListAll(credential, Timeout);
                }


                if (databases == null || databases.Length == 0)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Connected and the credential's own user belongs to the sysadmin server role. The
            /// role lookup returns false for a login that is not in sys.sql_logins-style SQL lookup
            /// results, since it works by role name.
            /// </summary>
            public static bool SQLServerCheckConnectionNCredential(DataType.SQLLoginCredential credential)
            {
                if (!SQLServerCheckConnection(credential, 0))
                {
                    return false;
                }

                return SQLSecurity.SQLServerLoginIsSysAdmin(credential, credential.User);
            }

            /// <summary>
            /// Same as the overload above, with the connection test bounded by Timeout. The
            /// sysadmin query that follows uses a default DB_Default without that timeout.
            /// </summary>
            public static bool SQLServerCheckConnectionNCredential(DataType.SQLLoginCredential credential, int Timeout)
            {
                if (!SQLServerCheckConnection(credential, Timeout))
                {
                    return false;
                }

                return SQLSecurity.SQLServerLoginIsSysAdmin(credential, credential.User);
            }

            /// <summary>
            /// Requires a valid database name, a case-insensitive match in the server's database
            /// list, and sysadmin membership of credential.User. The list query runs without a
            /// timeout.
            /// </summary>
            public static bool SQLServerCheckConnectionNCredential(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                bool bFound = false;

                string[] databases = SQLDatabase.DatabasesListAll(credential);

                if (databases == null || databases.Length == 0)
                {
                    return false;
                }

                foreach (string db in databases)
                {
                    // Comparison is case-insensitive through ToUpper, so "clinic" matches
                    // "Clinic".
                    if (db.ToUpper() == DatabaseName.ToUpper())
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    return false;
                }

                return SQLSecurity.SQLServerLoginIsSysAdmin(credential, credential.User);
            }

            /// <summary>
            /// Lists the SQL Server names seen by network enumeration. With an empty filter it
            /// returns every name that passes validation. With a filter it returns the
            /// case-insensitive matches, keeping the enumerated spelling.
            /// </summary>
            public static string[] SQLServerNamesAndInstaces(string ServerOrServerInstance)
            {
                List<string> lstValues = new List<string>();

                string[] serverNInstances = SQLInfoEnumerator.EnumerateSQLServers();


                foreach (string servernInstance in serverNInstances)
                {
                    if (string.IsNullOrEmpty(ServerOrServerInstance))
                    {
                        if (DataTypeValidation.IsValidServerNInstanceName(servernInstance))
                        {
                            lstValues.Add(servernInstance);
                        }
                    }
                    else
                    {
                        if (ServerOrServerInstance.ToUpper() == servernInstance.ToUpper())
                        {
                            lstValues.Add(servernInstance);
                        }
                    }
                }

                // When a filter was given but nothing matched, it tries to start that instance's
                // service with a 2-second wait. If the start succeeds, the requested name is
                // returned as the single entry.
                if (!string.IsNullOrEmpty(ServerOrServerInstance) && lstValues.Count == 0)
                {
                    if (SQLServerServiceStart(ServerOrServerInstance, 2))
                    {
                        lstValues.Add(ServerOrServerInstance);
                    }
                }

                return lstValues.ToArray();
            }

            /// <summary>
            /// Finds instances installed on this machine and names each as host\instance. The
            /// registry is read first, and the service list is used only when the registry gave
            /// nothing. Returns null rather than an empty array when none are found.
            /// </summary>
            public static string[] LocallyInstalledInstances()
            {
                string strInstances = string.Empty;
                List<string> lstInstances = new List<string>();

                string sLocalServer = Dns.GetHostName();

                // Opens HKLM\SOFTWARE\Microsoft\Microsoft SQL Server, which holds the
                // InstalledInstances value.
                RegM rm = new RegM(HKEYRoot.LOCAL_MACHINE, KeySub.SOFTWARE, "Microsoft\\Microsoft SQL Server");

                if (rm.GetVal_String("InstalledInstances", ref strInstances))
                {
                    // The value is split on single spaces, so "SQLEXPRESS OTHER" gives two
                    // entries.
                    string[] instances = strInstances.Split(' ');

                    // A value that splits into one empty entry means nothing is listed.
                    if (instances != null && !(instances.Length == 1 && string.IsNullOrEmpty(instances[0])))
                    {
                        // A lone entry only one character long is ignored, which leaves the list
                        // empty so the service fallback runs.
                        if (!(instances.Length == 1 && instances[0].Length == 1))
                        {
                            foreach (string strInstance in instances)
                            {
                                // Each entry is prefixed with the DNS host name, for example
                                // HOST\SQLEXPRESS.
                                lstInstances.Add(sLocalServer + "\\" + strInstance);
                            }
                        }
                    }
                }

                // The service scan runs only when the registry produced no entries.
                if (lstInstances.Count == 0)
                {
                    // Check if the Local Installed Services has a MSSQL$ prefix
                    // (Mono has no service list and throws NotImplementedException: none are listed then.)
                    try {
                    foreach (System.ServiceProcess.ServiceController sc in System.ServiceProcess.ServiceController.GetServices())
                    {
                        // Named instances run as services called MSSQL$NAME. The prefix is
                        // removed, so MSSQL$SQLEXPRESS becomes HOST\SQLEXPRESS. The check uses
                        // ToUpper, so the prefix matches in any case.
                        if (sc.ServiceName.ToUpper().StartsWith("MSSQL$"))
                        {
                            string splitServiceName = sc.ServiceName.Substring("MSSQL$".Length);

                            lstInstances.Add(sLocalServer + "\\" + splitServiceName);
                        }
                        else if (sc.ServiceName.ToUpper() == "MSSQLSERVER")
                        {
                            sc.ServiceName.Substring("MSSQL$".Length);
                            // The default instance service maps to the bare host name with no
                            // instance part.
                            lstInstances.Add(sLocalServer);
                        }
                    }
                    } catch (NotImplementedException) { }
                }

                if (lstInstances.Count > 0)
                {
                    return lstInstances.ToArray();
                }
                else
                {
                    // Callers must check for null, because an empty result is never returned as an
                    // empty array.
                    return null;
                }
            }

            /// <summary>
            /// Starts the SQL Server service for a server or server\instance name. Returns true
            /// when the service is already running, when it was started and no wait was asked for,
            /// or when it reached Running within the wait. Every exception becomes false, including
            /// a missing service, access denied and a wait timeout.
            /// </summary>
            public static bool SQLServerServiceStart(string ServerOrServerNInstance, int WaitTimeoutInSeconds)
            {
                string ServerName = string.Empty;
                string ServerInstance = string.Empty;

                if (string.IsNullOrEmpty(ServerOrServerNInstance))
                {
                    return false;
                }

                if (!DataType.SplitServerOrServerNInstance(ServerOrServerNInstance, out ServerName, out ServerInstance))
                {
                    return false;
                }


                string ServiceName = string.Empty;
                // Named instance INST maps to the service MSSQL$INST. No instance part means the
                // default service MSSQLSERVER.
                if (!string.IsNullOrEmpty(ServerInstance))
                {
                    ServiceName = string.Format("MSSQL${0}", ServerInstance);
                }
                else
                {
                    ServiceName = "MSSQLSERVER";
                }

                // The server counts as local only when its name equals the DNS host name, ignoring
                // case. Names such as "." or an IP address are sent to the remote-machine
                // constructor with that name.
                bool bLocal = (Dns.GetHostName().ToLower() == ServerName.ToLower());

                try
                {

                    System.ServiceProcess.ServiceController sc = null;

                    if (bLocal)
                    {
                        sc = new System.ServiceProcess.ServiceController(ServiceName);
                    }
                    else
                    {
                        sc = new System.ServiceProcess.ServiceController(ServiceName, ServerName);
                    }

                    // An already running service is left alone and reported as success.
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        sc.Start();

                        // With a positive wait, WaitForStatus blocks up to that many seconds and
                        // throws when the time runs out. The catch below turns that into false.
                        // With 0, the method returns true as soon as Start returns, without
                        // checking that the service came up.
                        if (WaitTimeoutInSeconds > 0)
                        {
                            TimeSpan timeout = TimeSpan.FromSeconds(WaitTimeoutInSeconds);
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);

                            return (sc.Status == System.ServiceProcess.ServiceControllerStatus.Running);
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                }

                return false;
            }

            /// <summary>
            /// Mirror of SQLServerServiceStart for stopping. The service naming and local/remote
            /// rule are the same. A service already in Stopped state returns true, and with a
            /// positive wait success means it reached Stopped in time. Any exception gives false.
            /// </summary>
            public static bool SQLServerServiceStop(string ServerOrServerNInstance, int WaitTimeoutInSeconds)
            {
                string ServerName = string.Empty;
                string ServerInstance = string.Empty;

                if (string.IsNullOrEmpty(ServerOrServerNInstance))
                {
                    return false;
                }

                if (!DataType.SplitServerOrServerNInstance(ServerOrServerNInstance, out ServerName, out ServerInstance))
                {
                    return false;
                }


                string ServiceName = string.Empty;
                if (!string.IsNullOrEmpty(ServerInstance))
                {
                    ServiceName = string.Format("MSSQL${0}", ServerInstance);
                }
                else
                {
                    ServiceName = "MSSQLSERVER";
                }

                bool bLocal = (Dns.GetHostName().ToLower() == ServerName.ToLower());

                try
                {

                    System.ServiceProcess.ServiceController sc = null;

                    if (bLocal)
                    {
                        sc = new System.ServiceProcess.ServiceController(ServiceName);
                    }
                    else
                    {
                        sc = new System.ServiceProcess.ServiceController(ServiceName, ServerName);
                    }

                    // Any state other than Stopped triggers Stop. That includes Paused and the
                    // pending states, and Stop may throw in some of those, which the catch turns
                    // into false.
                    if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();

                        if (WaitTimeoutInSeconds > 0)
                        {
                            TimeSpan timeout = TimeSpan.FromSeconds(WaitTimeoutInSeconds);
                            sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeout);

                            return (sc.Status == System.ServiceProcess.ServiceControllerStatus.Stopped);
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                }

                return false;
            }

            /// <summary>
            /// Stops and then starts with the same wait for each step. The &amp;&amp; skips the
            /// start when the stop reports false, so a failed stop leaves the service as it was.
            /// </summary>
            public static bool SQLServerServiceRestart(string ServerOrServerNInstance, int WaitTimeoutInSeconds)
            {
                return (SQLServerServiceStop(ServerOrServerNInstance, WaitTimeoutInSeconds) && SQLServerServiceStart(ServerOrServerNInstance, WaitTimeoutInSeconds));
            }

            /// <summary>
            /// Reads CURRENT_TIMESTAMP from the server and parses the returned text with
            /// DateTime.TryParse in the current culture. When the query fails or the text cannot be
            /// parsed, the result is DateTime.MinValue, so callers should test for that value.
            /// </summary>
            public static DateTime SQLServerGetServerTime(DataType.SQLLoginCredential credential)
            {
                string sql = "SELECT CURRENT_TIMESTAMP AS TheCurTime";

                DB_Default db = DB_Default.Create(credential);
                DataType.ESRetVal retVal = db.RunSQLCommandTextExecuteScalar(sql);

                DateTime dt = DateTime.MinValue;

                if (retVal.IsValidValue)
                {
                    DateTime.TryParse(retVal.Value, out dt);
                    return dt;
                }

                return dt;
            }
        }

        /// <summary>
        /// Login, database user, role, ownership and permission helpers. Names are inserted into
        /// the SQL text, with quotes doubled inside string literals and closing brackets doubled
        /// inside bracketed identifiers.
        /// </summary>
        public static class SQLSecurity
        {
            #region User Role

            /// <summary>
            /// Adds a database user to a database role. <remarks>SP: sp_addrolemember</remarks>
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool DatabaseUserRoleAdd(DataType.SQLLoginWithDBCredential credential, string Username, DataType.SQLServerUserRole Role)
            {
                if (string.IsNullOrEmpty(Username))
                {
                    return false;
                }

                // The match is case-sensitive, so "SA" is sent to the server while "sa" returns
                // true without running any SQL.
                if (Username == "sa")
                {
                    // Ignore the default user sa
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                // The role name comes from the enum's ToString, so each DataType.SQLServerUserRole
                // member name must equal a real database role name, such as db_accessadmin.
                string sSql = string.Format("sp_addrolemember @membername = '{0}', @rolename = '{1}'", Username.Replace("'", "''"), Role.ToString());

                // Any result type other than FAILED counts as success.
                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Removes a database user from a database role. <remarks>SP: sp_droprolemember</remarks>
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool DatabaseUserRoleDrop(DataType.SQLLoginWithDBCredential credential, string Username, DataType.SQLServerUserRole Role)
            {
                if (string.IsNullOrEmpty(Username))
                {
                    return false;
                }


                if (Username == "sa")
                {
                    // Ignore the default user sa
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                // Same rules as DatabaseUserRoleAdd: the enum member name is the role name, and
                // only FAILED counts as failure.
                string sSql = string.Format("sp_droprolemember @membername = '{0}', @rolename = '{1}'", Username.Replace("'", "''"), Role.ToString());

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            #endregion //User Role

            #region Database User

            /// <summary>
            /// Looks only at principals whose type_desc is SQL_USER. Windows users, groups and
            /// roles with the same name are reported as absent.
            /// </summary>
            public static bool DatabaseUserExists(DataType.SQLLoginWithDBCredential credential, string Username)
            {
                if (string.IsNullOrEmpty(Username))
                {
                    return false;
                }

                //-------------------------------------------------------------

                string sSql = string.Format("SELECT [name] FROM sys.database_principals WHERE [type_desc]='SQL_USER' and [name] = '{0}'", Username.Replace("'", "''"));

                DB_Default db = DB_Default.Create(credential);
                DataType.ESRetVal _esfnscalar = db.RunSQLCommandTextExecuteScalar(sSql);
                // VALUE_FETCHED means at least one row matched. Both an empty result and a failed
                // query give false.
                return (_esfnscalar.Type == DataType.ESRetValEnum.VALUE_FETCHED);
            }

            /// <summary>
            /// Returns null when the query fails and an empty array when the database has no SQL
            /// users, so callers can tell the two apart.
            /// </summary>
            public static string[] DatabaseUsers(DataType.SQLLoginWithDBCredential credential)
            {
                string sqlText = "SELECT [name] FROM sys.database_principals WHERE [type_desc]='SQL_USER'";

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> users = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        users.Add(row["name"].ToString());
                    }

                    return users.ToArray();
                }

                return null;
            }


            /// <summary>
            /// Creates a database user for the given login, together with a schema of the same name.
            /// </summary>
            /// <returns>True if the user exists or was created, false otherwise.</returns>
            public static bool DatabaseUserAdd(DataType.SQLLoginWithDBCredential credential, string Username, string LoginName)
            {
                // Both names are needed: Username names the database user and its schema, and
                // LoginName is the server login it maps to.
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }

                // The user does already exist no need to add
                if (DatabaseUserExists(credential, Username))
                {
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                // Closing brackets are doubled, so a]b becomes [a]]b]. The user's default schema
                // is a schema with its own name, which the next statement creates.
                string sSql = string.Format("CREATE USER [{0}] FOR LOGIN [{1}] WITH DEFAULT_SCHEMA = [{0}]", Username.Replace("]", "]]"), LoginName.Replace("]", "]]"));

                bool bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;

                // When CREATE USER succeeds but CREATE SCHEMA fails, the user stays in place and
                // the method returns false. A later call then finds the user and returns true
                // without creating the schema.
                if (bRes)
                {
                    // AUTHORIZATION makes the new user the owner of its schema. DatabaseUserDrop
                    // removes the schema first for that reason.
                    sSql = string.Format("CREATE SCHEMA [{0}] AUTHORIZATION [{0}]", Username.Replace("]", "]]"));
                    bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                return bRes;
            }

            /// <summary>
            /// Unlike DatabaseUserAdd, this returns false when the user does not exist. The schema
            /// named after the user is dropped first, because SQL Server refuses to drop a user
            /// that still owns a schema. If that schema is missing or still holds objects, DROP
            /// SCHEMA fails and the user is kept.
            /// </summary>
            public static bool DatabaseUserDrop(DataType.SQLLoginWithDBCredential credential, string Username)
            {
                if (string.IsNullOrEmpty(Username))
                {
                    return false;
                }

                // THe user does not exist no need to drop it
                if (!DatabaseUserExists(credential, Username))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("DROP SCHEMA [{0}]", Username.Replace("]", "]]"));

                bool bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;

                if (bRes)
                {
                    sSql = string.Format("DROP USER [{0}]", Username.Replace("]", "]]"));

                    bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                return bRes;
            }

            #endregion //Database User

            #region Database User Permissions

            /// <summary>
            /// Applies the action for all database permissions to a user.
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool DatabaseUserPermissionsAll(DataType.SQLLoginWithDBCredential credential, string Username, DataType.SQLPermissionAction action)
            {
                return DatabaseUserPermissions(credential, Username, DataType.SQLDatabasePermission_All(), action);
            }

            /// <summary>
            /// Applies the action for the given database permissions to a user.
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool DatabaseUserPermissions(DataType.SQLLoginWithDBCredential credential, string Username, DataType.SQLDatabasePermission[] permissions, DataType.SQLPermissionAction action)
            {
                // A null permission list gives false without contacting the server.
                if (string.IsNullOrEmpty(Username) || permissions == null)
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                // Whether the target database is master is passed to the builder, which decides
                // the statement text.
                string sSql = DataType.BuildSQLDatabasePermissionsStr(Username, permissions, action, DataType.IsSQLMasterDB(credential.Database));

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            #endregion // Database User Permissions

            #region Database Ownership

            /// <summary>
            /// Makes LoginName the owner of DatabaseName. When the login already owns that
            /// database, nothing is sent and the method returns false, so false means either "no
            /// change was needed" or "the change failed".
            /// </summary>
            public static bool DatabaseChangeOwnership(DataType.SQLLoginCredential credential, string DatabaseName, string LoginName)
            {
                if (string.IsNullOrEmpty(LoginName) || string.IsNullOrEmpty(DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                bool bCanChange = true;

                // A null list, meaning the query failed, is treated as owning nothing, so the
                // change is attempted.
                string[] usersDbs = DatabasesOwnedByLogin(credential, LoginName);
                if (usersDbs != null)
                {
                    foreach (string odb in usersDbs)
                    {
                        // Names are compared ignoring case.
                        if (odb.ToLower() == DatabaseName.ToLower())
                        {
                            bCanChange = false;
                            break;
                        }
                    }
                }

                if (bCanChange)
                {
                    DB_Default db = DB_Default.Create(credential);

                    // The database name is bracket-escaped and the login name is bracket-escaped
                    // as an identifier, for example Clinic]1 becomes [Clinic]]1].
                    string sSql = string.Format("ALTER Authorization On Database::[{0}] To [{1}]", DatabaseName.Replace("]", "]]"), LoginName.Replace("]", "]]"));

                    return (DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type);
                }

                return false;
            }

            /// <summary>
            /// Returns the owner's login name through suser_sname. The wrapper's Value is returned
            /// without checking its Type, so a missing database or a failed query yields whatever
            /// Value holds in that case.
            /// </summary>
            public static string DatabaseOwner(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (string.IsNullOrEmpty(DatabaseName))
                {
                    return null;
                }

                string sqlText = string.Format("Select suser_sname(owner_sid) from sys.databases where [name] = '{0}'", DatabaseName.Replace("'", "''"));

                DB_Default db = DB_Default.Create(credential);

                DataType.ESRetVal result = db.RunSQLCommandTextExecuteScalar(sqlText);

                return result.Value;
            }

            /// <summary>
            /// Lists databases whose owner SID is the login's SID. For an unknown login, SUSER_SID
            /// returns NULL and "owner_sid = NULL" matches no row, so the result is an empty array.
            /// Null is returned only for an empty name or a failed query.
            /// </summary>
            public static string[] DatabasesOwnedByLogin(DataType.SQLLoginCredential credential, string LoginName)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return null;
                }

                string sqlText = string.Format("Select [name] from sys.databases where [owner_sid] = SUSER_SID('{0}')", LoginName.Replace("'", "''"));

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> dbs = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        dbs.Add(row["name"].ToString());
                    }

                    return dbs.ToArray();
                }

                return null;
            }

            #endregion // Database Ownership

            #region SQL Server Login

            /// <summary>
            /// Adds a login to a fixed server role. <remarks>SP: sp_addsrvrolemember</remarks>
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool SQLServerLoginRoleAdd(DataType.SQLLoginCredential credential, string LoginName, DataType.SQLServerRole Role)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }

                if (LoginName == "sa")
                {
                    // Ignore the default user sa
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("sp_addsrvrolemember @loginame = '{0}', @rolename = '{1}'", LoginName.Replace("'", "''"), Role.ToString());

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Removes a login from a fixed server role. <remarks>SP: sp_dropsrvrolemember</remarks>
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool SQLServerLoginRoleDrop(DataType.SQLLoginCredential credential, string LoginName, DataType.SQLServerRole Role)
            {
                // Same name and sa rules as SQLServerLoginRoleAdd. Only FAILED from the server
                // gives false.
                if (string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }

                if (LoginName == "sa")
                {
                    // Ignore the default user sa
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("sp_dropsrvrolemember @loginame = '{0}', @rolename = '{1}'", LoginName.Replace("'", "''"), Role.ToString());

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Returns the fixed server roles of a login as enum values. It returns null when the
            /// name is empty, the query fails, or any role name has no enum member.
            /// </summary>
            public static DataType.SQLServerRole[] SQLServerLoginRoles(DataType.SQLLoginCredential credential, string LoginName)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return null;
                }

                // SELECT * returns the columns of rm first, then those of Roles, then those of
                // Logins. Both principal aliases have a name column, and ADO.NET renames the later
                // one, so row["name"] is the role name, such as sysadmin.
                string sqlText = "SELECT * FROM sys.server_role_members rm JOIN sys.server_principals Roles ON ";
                sqlText += "rm.role_principal_id = Roles.principal_id JOIN sys.server_principals Logins ON ";
                sqlText += "rm.member_principal_id = Logins.principal_id ";
                sqlText += string.Format("Where Logins.name = '{0}'", LoginName.Replace("'", "''"));

                DB_Default db = DB_Default.Create(credential);

                DataType.DSRetVal results = db.RunSQLTextFillDataSet(sqlText);

                if (results.IsValidValue)
                {
                    List<DataType.SQLServerRole> roles = new List<DataType.SQLServerRole>();

                    try
                    {
                        foreach (DataRow row in results.GetRows)
                        {
                            // A single role name that is not an enum member, such as a
                            // user-defined server role, throws here. The catch then makes the
                            // whole method return null, which hides every other role the login
                            // has.
                            DataType.SQLServerRole fnRoleType = (DataType.SQLServerRole)Enum.Parse(typeof(DataType.SQLServerRole), row["name"].ToString());
                            roles.Add(fnRoleType);
                        }

                        return roles.ToArray();
                    }
                    catch (Exception)
                    {
                        // Just in case error in parsing
                        // Do Nothing - Just leave the function
                    }
                }

                return null;
            }

            /// <summary>
            /// Scans the parsed roles for sysadmin. A null role list, from an unknown login, a
            /// failed query or an unparsable role, counts as not sysadmin.
            /// </summary>
            public static bool SQLServerLoginIsSysAdmin(DataType.SQLLoginCredential credential, string LoginName)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }


                DataType.SQLServerRole[] roles = SQLServerLoginRoles(credential, LoginName);

                if (roles == null)
                {
                    return false;
                }

                foreach (DataType.SQLServerRole fnRoleType in roles)
                {
                    if (fnRoleType == DataType.SQLServerRole.sysadmin)
                    {
                        return true;
                    }
                }

                return false;
            }

            #endregion // SQL Server Login

            #region SQL Server Login Administration

            /// <summary>
            /// Looks in sys.sql_logins, which holds only SQL Server authentication logins. A
            /// Windows login with the same name is reported as absent.
            /// </summary>
            public static bool SQLServerLoginExists(DataType.SQLLoginCredential credential, string LoginName)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }

                string sSql = string.Format("SELECT [name] FROM sys.sql_logins WHERE [name] = '{0}'", LoginName.Replace("'", "''"));

                DB_Default db = DB_Default.Create(credential);

                return (db.RunSQLCommandTextExecuteScalar(sSql).Type == DataType.ESRetValEnum.VALUE_FETCHED);
            }

            /// <summary>
            /// Null on query failure and an empty array when there are no SQL logins.
            /// </summary>
            public static string[] SQLServerLogins(DataType.SQLLoginCredential credential)
            {
                string sqlText = "SELECT [name] FROM sys.sql_logins";

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> logins = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        logins.Add(row["name"].ToString());
                    }

                    return logins.ToArray();
                }

                return null;
            }

            /// <summary>
            /// An existing login returns true without changing its password. New logins have
            /// CHECK_EXPIRATION and CHECK_POLICY turned off, so Windows password policy does not
            /// apply to them.
            /// </summary>
            public static bool SQLServerLoginAdd(DataType.SQLLoginCredential credential, string LoginName, string LoginPassword)
            {
                if (string.IsNullOrEmpty(LoginName) || string.IsNullOrEmpty(LoginPassword))
                {
                    return false;
                }

                // Login already exists then just return true
                if (SQLServerLoginExists(credential, LoginName))
                {
                    return true;
                }

                DB_Default db = DB_Default.Create(credential);

                // The login is bracket-escaped and the password quote-escaped, so it's becomes
                // 'it''s' inside the literal.
                string sSql = string.Format("CREATE LOGIN [{0}] WITH PASSWORD = '{1}', CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF", LoginName.Replace("]", "]]"), LoginPassword.Replace("'", "''"));

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Drops a login after moving each database it owns to FallbackLoginName. A login that
            /// does not exist returns true. If any ownership change fails, it stops at once and
            /// returns false. Without a fallback, a login that still owns databases is not dropped
            /// and the method returns false.
            /// </summary>
            public static bool SQLServerLoginDrop(DataType.SQLLoginCredential credential, string LoginName, string FallbackLoginName)
            {
                if (string.IsNullOrEmpty(LoginName))
                {
                    return false;
                }

                // Login doesnt exist then return!
                if (!SQLServerLoginExists(credential, LoginName))
                {
                    return true;
                }

                // A null list, from a failed query, is treated the same as owning nothing, and the
                // drop goes ahead.
                string[] usersDbs = DatabasesOwnedByLogin(credential, LoginName);
                if (!string.IsNullOrEmpty(FallbackLoginName) && usersDbs != null)
                {
                    foreach (string odb in usersDbs)
                    {
                        if (!DatabaseChangeOwnership(credential, odb, FallbackLoginName))
                        {
                            return false;
                        }
                    }

                    // Update Database owners list to reflect the most
                    // up to date new status of ownership
                    usersDbs = DatabasesOwnedByLogin(credential, LoginName);
                }


                // Make sure there are no owned databases prior to deleting the login
                if (usersDbs == null || usersDbs.Length == 0)
                {
                    DB_Default db = DB_Default.Create(credential);

                    string sSql = string.Format("DROP LOGIN [{0}]", LoginName.Replace("]", "]]"));

                    return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                return false;
            }

            /// <summary>
            /// Does not check that the login exists. A missing login makes ALTER LOGIN fail, which
            /// is reported as false.
            /// </summary>
            public static bool SQLServerLoginChangePassword(DataType.SQLLoginCredential credential, string LoginName, string NewLoginPassword)
            {
                if (string.IsNullOrEmpty(LoginName) || string.IsNullOrEmpty(NewLoginPassword))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("ALTER LOGIN [{0}] WITH PASSWORD = '{1}'", LoginName.Replace("]", "]]"), NewLoginPassword.Replace("'", "''"));

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            #endregion // SQL Server Login Administration
        }

        /// <summary>
        /// Database-level operations. Several of them show message boxes on failure, so they are
        /// not free of user-interface effects.
        /// </summary>
        public static class SQLDatabase
        {
            /// <summary>
            /// Returns an array of string that has the names of all the databases on the server.
            /// </summary>
            /// <returns>Array of string database names. Null if an error occured.</returns>
            public static string[] DatabasesListAll(DataType.SQLLoginCredential credential)
            {
                string sqlText = "SELECT [name] FROM sys.databases";

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);
                if (result.IsValidValue)
                {
                    List<string> databases = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        databases.Add(row["name"].ToString());
                    }

                    return databases.ToArray();
                }

                return null;
            }

            /// <summary>
            /// Same query as the overload above. The Timeout is given to the factory and also set
            /// as the command timeout. Null on failure.
            /// </summary>
            public static string[] DatabasesListAll(DataType.SQLLoginCredential credential, int Timeout)
            {
                DB_Default db = DB_Default.Create(credential, Timeout);
                db.Timeout_Command = Timeout;

                string sqlText = "SELECT [name] FROM sys.databases";

                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> databases = new List<string>();
                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        databases.Add(row["name"].ToString());
                    }

                    return databases.ToArray();
                }

                return null;
            }

            public static string[] DatabasesListNonDefault(DataType.SQLLoginCredential credential)
            {
                List<string> dbList = new List<string>();

                string[] dbs = DatabasesListAll(credential);

                // Returns an empty list when DatabasesListAll returns null.
                if (dbs == null)
                {
                    return dbList.ToArray();
                }

                foreach (string dbn in dbs)
                {
                    // System databases are filtered out by DataTypeValidation, and the remaining
                    // names keep the order the server returned.
                    if (!DataTypeValidation.IsSQLDefaultDatabase(dbn))
                    {
                        dbList.Add(dbn);
                    }
                }


                return dbList.ToArray();


            }

            /// <summary>
            /// Uses the older sysdatabases view so it also works on servers without sys.databases.
            /// Unlike DatabasesListNonDefault, it returns null, not an empty array, when the query
            /// fails.
            /// </summary>
            public static string[] DatabasesListNonDefaultLegacySQL2000(DataType.SQLLoginCredential credential)
            {
                string[] values = null;

                DB_Default db = DB_Default.Create(credential);

                string sqlText = "SELECT NAME FROM sysdatabases";

                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);
                if (result.IsValidValue)
                {
                    List<string> lstValues = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        // The query selects NAME but the row is read as "name". ADO.NET column
                        // lookup falls back to a case-insensitive match, so this resolves.
                        if (!DataTypeValidation.IsSQLDefaultDatabase(row["name"].ToString()))
                        {
                            lstValues.Add(row["name"].ToString());
                        }
                    }

                    values = lstValues.ToArray();
                }

                return values;
            }

            /// <summary>
            /// Raises the compatibility level of the database to the server's version.
            /// </summary>
            public static bool DatabaseRaiseCompatibility(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                if (!DatabaseExists(credential, DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                DataType.NQRetVal _nqfn;

                DataType.SQLServerVersion _sqlVersion = SQLServerSpec.SQLGeneral.SQLServerVersion(credential);
                // For SQL_SERVER_2008 the ALTER DATABASE form is used. Every other version goes
                // through sp_dbcmptlevel with the same numeric level.
                if (_sqlVersion == DataType.SQLServerVersion.SQL_SERVER_2008)
                {
                    _nqfn = db.RunSQLCommandTextExecuteNonQuery(string.Format("ALTER DATABASE [{0}] SET COMPATIBILITY_LEVEL = {1}", DatabaseName.Replace("]", "]]"), (int)_sqlVersion));
                }
                else
                {

                    // Arguments are given as name/value pairs: dbname, then new_cmptlevel.
                    _nqfn = db.RunSQLCommandTextExecuteNonQuery_SP("sp_dbcmptlevel", "dbname", DatabaseName, "new_cmptlevel", (int)_sqlVersion);
                }

                if (_nqfn.Type == DataType.NQRetValEnum.FAILED)
                {
                    return false;
                }

                return true;
            }

            /// <returns>Returs true if database was switched to Single user mode false otherwise</returns>
            public static bool DatabaseSetToSingleUserMode(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                string sSql = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER", DatabaseName.Replace("]", "]]"));

                return DataType.NQRetValEnum.FAILED != DB_Default.Create(credential).RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <returns>Returs true if database was switched to Multi user mode false otherwise</returns>
            public static bool DatabaseSetToMultiUserMode(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                string sSql = string.Format("ALTER DATABASE [{0}] SET MULTI_USER", DatabaseName.Replace("]", "]]"));

                return DataType.NQRetValEnum.FAILED != DB_Default.Create(credential).RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Calls sp_helpdb for the name, and only a returned row counts as existing. An invalid
            /// name returns false before any query.
            /// </summary>
            public static bool DatabaseExists(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                return (DataType.ESRetValEnum.VALUE_FETCHED == DB_Default.Create(credential).RunSQLCommandTextExecuteScalar_SP("sp_helpdb", "dbname", DatabaseName).Type);
            }

            /// <summary>
            /// Attaches a database from the given data and log files through sp_attach_db. On error
            /// 3092 or 5105 it retries once with .dat replaced by .mdf in the names. Other failures
            /// are shown in a message box.
            /// </summary>
            public static bool DatabaseAttach(DataType.SQLLoginCredential credential, string DatabaseName, string[] strFileNames)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                if (strFileNames == null || strFileNames.Length == 0)
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                // The argument array holds name/value pairs. For two files its length is (2 + 1) *
                // 2 = 6, laid out as dbname, name, filename1, f1, filename2, f2.
                object[] _prmArray = new object[(strFileNames.Length + 1) * 2];
                _prmArray[0] = "dbname";
                _prmArray[1] = DatabaseName;

                for (int i = 0; i < strFileNames.Length; i++)
                {
                    // The parameter names are numbered from 1, so i = 0 writes filename1 at index
                    // 2 and its path at index 3.
                    _prmArray[2 + (i * 2)] = "filename" + (i + 1).ToString();
                    _prmArray[2 + (i * 2) + 1] = strFileNames[i];
                }

                DataType.NQRetVal nq = db.RunSQLCommandTextExecuteNonQuery_SP("sp_attach_db", _prmArray);

                bool bAttachFailed = nq.Type == DataType.NQRetValEnum.FAILED;

                bool bFileIsInvalidMeaningToo_Old_AndRequireSQLServerUpgrade = false;

                // Only these two error numbers lead to the rename retry. Every other failure goes
                // to the message-box branch below.
                if (bAttachFailed)
                {
                    if (nq.GetAllErrorNumbers.Contains(3092) || nq.GetAllErrorNumbers.Contains(5105))
                    {
                        // 3092: Could be corrupt
                        // 5105 Winhex is real and possible solution is here: http://msdn.microsoft.com/en-us/library/dd344348.aspx in case 5105
                        bFileIsInvalidMeaningToo_Old_AndRequireSQLServerUpgrade = true;
                    }
                }

                if (!bAttachFailed)
                {
                    // OK
                    return true;
                }
                else if (bAttachFailed && bFileIsInvalidMeaningToo_Old_AndRequireSQLServerUpgrade)
                {
                    // The retry is recursive. The new names contain no ".dat", so if the second
                    // attempt fails again it cannot retry a third time and returns false, or shows
                    // the message box when the error number differs.
                    bool bTryAgain = false;

                    List<string> fileNames = new List<string>();

                    foreach (string strFilename in strFileNames)
                    {
                        string fileName = strFilename;

                        // The match is case-sensitive and may occur anywhere in the path.
                        // D:\Data\Clinic.dat becomes D:\Data\Clinic.mdf, while Clinic.DAT is left
                        // unchanged.
                        if (fileName.Contains(".dat"))
                        {
                            fileName = fileName.Replace(".dat", ".mdf");
                            bTryAgain = true;
                        }

                        fileNames.Add(fileName);
                    }


                    // When no filename contained ".dat" there is nothing to retry, and the
                    // method returns false because the attach failed.
                    if (bTryAgain)
                    {
                        // Try to attach after changing filenames from dat to mdf
                        return DatabaseAttach(credential, DatabaseName, fileNames.ToArray());
                    }

                    // When no name contained .dat there is nothing to retry, so the failed attach
                    // returns false without a message box.
                    return false;

                }
                else if (bAttachFailed)
                {
                    // The server's error text is shown to the user before false is returned.
                    ValleRiaReflect.ShowMessageBoxError("Database Attach Error Occured", nq.ErrorMsg);


                    return false;
                }

                return true;
            }

            /// <summary>
            /// Detaches through sp_detach_db. A failure shows the server message in a box and
            /// returns false.
            /// </summary>
            public static bool DatabaseDettach(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                DataType.NQRetVal _nqfn = db.RunSQLCommandTextExecuteNonQuery_SP("sp_detach_db", "dbname", DatabaseName);


                if (_nqfn.Type == DataType.NQRetValEnum.FAILED)
                {
                    ValleRiaReflect.ShowMessageBoxError("Database Dettach Error Occured", _nqfn.ErrorMsg);

                    return false;
                }
                else
                {
                    // OK
                    return true;
                }
            }

            /// <summary>
            /// Drops the database. SQL Server refuses while other connections use it, and that
            /// error is shown in a message box before false is returned.
            /// </summary>
            public static bool DatabaseDelete(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("DROP DATABASE [{0}]", DatabaseName.Replace("]", "]]"));

                DataType.NQRetVal _nqfn = db.RunSQLCommandTextExecuteNonQuery(sSql);


                if (_nqfn.Type == DataType.NQRetValEnum.FAILED)
                {
                    ValleRiaReflect.ShowMessageBoxError("Database Delete Error Occured", _nqfn.ErrorMsg);

                    return false;
                }
                else
                {
                    // OK
                    return true;
                }
            }

            /// <summary>
            /// Creates an empty database with explicitly named files, then sets its compatibility
            /// level. It returns false when the name is invalid or the database already exists.
            /// When creation fails because the files are already on disk and TryAttachDBOnError is
            /// set, it attaches those files instead.
            /// </summary>
            public static bool DatabaseCreate(DataType.SQLLoginCredential credential, string DatabaseName, string DataPath, bool TryAttachDBOnError)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                if (DatabaseExists(credential, DatabaseName))
                {
                    // Database already exists!
                    return false;
                }

                //-------------------------------------------------------------
                // It could be that the dat file exists and the log file does not,
                // also if the log exists it could be that the dat file doesnt exist

                if (string.IsNullOrEmpty(DataPath))
                {
                    // Without a DataPath, master's folder is used. If that lookup fails, DataPath
                    // stays empty, CREATE DATABASE gets no file clause, the server picks its own
                    // locations, and no attach fallback is possible.
                    SQLServerSpec.SQLGeneral.SQLServerDefaultPath(credential, "", out DataPath);
                }

                string sSql = string.Format("CREATE DATABASE [{0}] ", DatabaseName.Replace("]", "]]"));
                if (!string.IsNullOrEmpty(DataPath))
                {
                    // Worked example: Clinic with D:\SQL gives logical file [Clinic_dat] at
                    // 'D:\SQL\Clinic.dat' and [Clinic_log] at 'D:\SQL\Clinic_log.ldf'. The name is
                    // bracket-escaped in the logical names and quote-escaped in the paths.
                    sSql += string.Format("ON (NAME = [{0}_dat], FILENAME = '{1}\\{2}.dat') LOG ON (NAME = [{0}_log], FILENAME = '{1}\\{2}_log.ldf')", DatabaseName.Replace("]", "]]"), DataPath.Replace("'", "''"), DatabaseName.Replace("'", "''"));
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                DataType.NQRetVal nq = db.RunSQLCommandTextExecuteNonQuery(sSql);

                bool bCreateFailed = nq.Type == DataType.NQRetValEnum.FAILED;

                bool bFileExistHoweverCouldBeAttachedOrNot = false;

                if (bCreateFailed)
                {
                    // Error 1801 stops the attach path entirely, so an existing database is never
                    // reattached over.
                    if (!nq.GetAllErrorNumbers.Contains(1801))
                    {
                        if (nq.GetAllErrorNumbers.Contains(1802) || nq.GetAllErrorNumbers.Contains(5170) || nq.GetAllErrorNumbers.Contains(3092))
                        {
                            // 1801: Database already exists - skip this
                            // 1802: Files specified with create database failed, might be beacuse they already exist
                            // 5170: A file named [ File ] already exists, might be because the log exists without the dat file
                            bFileExistHoweverCouldBeAttachedOrNot = true;
                        }
                    }
                }

                //-------------------------------------------------------------

                bool bFailedAndHandled = false;

                // Attach is tried only when the caller allows it, the error matched one of the
                // file codes, and a folder is known.
                if (bCreateFailed && TryAttachDBOnError && bFileExistHoweverCouldBeAttachedOrNot && !string.IsNullOrEmpty(DataPath))
                {
                    // The paths match those used in CREATE DATABASE. They are not quote-escaped
                    // because sp_attach_db receives them as parameters.
                    string[] strFileNames = new string[2] {string.Format("{1}\\{0}.dat", DatabaseName, DataPath),
                                                         string.Format("{1}\\{0}_log.ldf", DatabaseName, DataPath)
                                                        };

                    // Note if it fails, then bFailedAndHandled remains false
                    bFailedAndHandled = DatabaseAttach(credential, DatabaseName, strFileNames);
                }

                if (!bCreateFailed || bFailedAndHandled)
                {
                    // Set Compatibility Level to 100
                    nq = db.RunSQLCommandTextExecuteNonQuery_SP("sp_dbcmptlevel", "dbname", DatabaseName, "new_cmptlevel", (int)DataType.SQLServerVersion.SQL_SERVER_2008);

                    if (nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        return false;
                    }
                    else
                    {
                        // OK
                        return true;
                    }
                }

                // Reached when creation failed and no attach was tried or the attach also failed.
                return false;
            }

            /// <summary>
            /// Copies a database within one instance: back it up to a file in the source's folder,
            /// read the logical file names from that backup, then restore under the new name with
            /// the files moved to the same folder. Nothing here deletes the backup file, so it
            /// stays in the source folder afterwards.
            /// </summary>
            public static bool DatabaseCopy(DataType.SQLLoginCredential credential, string DatabaseNameSrc, string DatabaseNameDest)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseNameSrc) || !DataTypeValidation.IsValidDatabaseName(DatabaseNameDest))
                {
                    return false;
                }

                //-------------------------------------------------------------

                if (!DatabaseExists(credential, DatabaseNameSrc))
                {
                    // Source Database Does not exist
                    return false;
                }

                // An existing destination stops the copy rather than being overwritten, even
                // though the restore below uses REPLACE.
                if (DatabaseExists(credential, DatabaseNameDest))
                {
                    // Destination Database name already exists
                    return false;
                }

                //-------------------------------------------------------------

                string SourcePath;
                // The folder comes from the source database's first file. Both the backup and the
                // restored files go there.
                if (!SQLServerSpec.SQLGeneral.SQLServerDefaultPath(credential, DatabaseNameSrc, out SourcePath))
                {
                    // Failed to fetch Database Path
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                // For Clinic in D:\SQL the backup file is D:\SQL\Clinic.Welnenix Backup. INIT and
                // FORMAT overwrite any earlier content, so FILE = 1 below always refers to this
                // backup.
                string sSql = string.Format("BACKUP DATABASE [{0}] TO DISK = '{1}\\{2}.Welnenix Backup' WITH INIT, NAME = '{2} Backup', INIT , FORMAT",
                    DatabaseNameSrc.Replace("]", "]]"),
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''")
                    );

                if (DataType.NQRetValEnum.FAILED == db.RunSQLCommandTextExecuteNonQuery(sSql).Type)
                {
                    // Failed to create backup
                    return false;
                }

                //-------------------------------------------------------------

                string LogicalName_Data = string.Empty;
                string LogicalName_Log = string.Empty;

                // FILELISTONLY lists the logical files in the backup. Type D marks data and L
                // marks the log.
                sSql = string.Format("RESTORE FILELISTONLY FROM DISK = '{0}\\{1}.Welnenix Backup' WITH FILE = 1",
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''")
                    );

                DataType.DSRetVal _ds = db.RunSQLTextFillDataSet(sSql);

                if (!_ds.IsValidValue)
                {
                    // Failed to fetch backup's logical names
                    return false;
                }

                // When the backup has several data or log files, only the last logical name of
                // each type is kept and passed to MOVE.
                foreach (DataRow row in _ds.Value.Tables[0].Rows)
                {
                    switch (row["Type"].ToString())
                    {
                        case "D":
                            LogicalName_Data = row["LogicalName"].ToString();
                            break;
                        case "L":
                            LogicalName_Log = row["LogicalName"].ToString();
                            break;
                    }
                }

                // Both a data name and a log name are needed, because the restore moves exactly
                // one of each.
                if (string.IsNullOrEmpty(LogicalName_Data) || string.IsNullOrEmpty(LogicalName_Log))
                {
                    // Failed to fetch backup's logical names
                    return false;
                }


                //-------------------------------------------------------------

                sSql = string.Format("RESTORE DATABASE [{0}] FROM DISK = '{1}\\{2}.Welnenix Backup' WITH FILE = 1, MOVE '{3}' TO '{1}\\{5}.dat', MOVE '{4}' TO '{1}\\{5}_log.ldf', RECOVERY, REPLACE",
                    DatabaseNameDest.Replace("]", "]]"),
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''"),
                    LogicalName_Data.Replace("'", "''"),
                    LogicalName_Log.Replace("'", "''"),
                    DatabaseNameDest.Replace("'", "''")
                    );

                // The restore is run a second time after a failure, and false is returned only if
                // both attempts fail. MOVE targets are in the source folder under the destination
                // name, for example D:\SQL\ClinicCopy.dat.
                if (DataType.NQRetValEnum.FAILED == db.RunSQLCommandTextExecuteNonQuery(sSql).Type)
                {
                    if (DataType.NQRetValEnum.FAILED == db.RunSQLCommandTextExecuteNonQuery(sSql).Type)
                    {
                        // Failed to restore Database
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Copies a database from one instance to another on the same machine. The source
            /// instance writes a backup into its own data folder, and the destination instance
            /// restores it into master's folder under the new name. Every failure is explained in a
            /// message box, and an existing destination is deleted only after the user answers Yes.
            /// </summary>
            public static bool DatabaseCopySepInst(DataType.SQLLoginCredential credentialSrc, string DatabaseNameSrc, DataType.SQLLoginCredential credentialDest, string DatabaseNameDest)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseNameSrc) || !DataTypeValidation.IsValidDatabaseName(DatabaseNameDest))
                {
                    return false;
                }

                //-------------------------------------------------------------

                if (credentialSrc.ServerOrServerNInstance.ToUpper() == credentialDest.ServerOrServerNInstance.ToUpper())
                {
                    ValleRiaReflect.ShowMessageBoxError("Source and Destination SQL Instances Equal", string.Format("The Source {0} and Destination {1} SQL Server Instances are the same.\nThis should never occur and points to a misconfiguration.", credentialSrc.ServerOrServerNInstance, credentialDest.ServerOrServerNInstance));
                    return false;
                }

                // The backup path written by the source instance is read as a local path by the
                // destination instance, so both must run on the same machine.
                if (credentialSrc.Server.ToUpper() != credentialDest.Server.ToUpper())
                {
                    ValleRiaReflect.ShowMessageBoxError("Source and Destination Server Not Equal", string.Format("The Source {0} and Destination {1} SQL Server are not on the Same Machine.\nThis type of Migration can not be done automatically.", credentialSrc.Server, credentialDest.Server));
                    return false;
                }

                if (!DatabaseExists(credentialSrc, DatabaseNameSrc))
                {
                    ValleRiaReflect.ShowMessageBoxError("Source Database Does not Exists", string.Format("The Following Database {0} could not be located on Server Instance {1}.", DatabaseNameSrc, credentialSrc.ServerOrServerNInstance));
                    return false;
                }

                // Answering anything but Yes cancels. Yes drops the existing destination first,
                // and a failed drop also cancels.
                if (DatabaseExists(credentialDest, DatabaseNameDest))
                {
                    if (ValleRiaReflect.ShowMessageBoxCustom("Destination Database already Exists", string.Format("The Following Database {0} already exists on Server Instance {1}.\nWould you like to delete Database {0} on Server Instance {1}.\nWarning, Clicking 'Yes' will delete Database {0} on Server Instance {1}, this operation can not be undone.", DatabaseNameDest, credentialDest.ServerOrServerNInstance), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }

                    if (!DatabaseDelete(credentialDest, DatabaseNameDest))
                    {
                        return false;
                    }
                }

                //-------------------------------------------------------------

                string SourcePath;
                // The source folder comes from the source database. The destination folder is
                // master's folder on the destination instance, since an empty name selects master.
                if (!SQLServerSpec.SQLGeneral.SQLServerDefaultPath(credentialSrc, DatabaseNameSrc, out SourcePath))
                {
                    ValleRiaReflect.ShowMessageBoxError("Source Database Path could not be found", string.Format("The File Path of the Source Database {0} on Server Instance {1} could not be found.", DatabaseNameSrc, credentialSrc.ServerOrServerNInstance));
                    return false;
                }



                string DestPath;
                // Get the master database path
                if (!SQLServerSpec.SQLGeneral.SQLServerDefaultPath(credentialDest, string.Empty, out DestPath))
                {
                    ValleRiaReflect.ShowMessageBoxError("Destination Database Path could not be found", string.Format("The File Path of the Destination Database {0} on Server Instance {1} could not be found.", DatabaseNameDest, credentialDest.ServerOrServerNInstance));
                    return false;
                }

                // Equal folders would put the restored files next to the source files, so the copy
                // is refused.
                if (SourcePath.ToUpper() == DestPath.ToUpper())
                {
                    ValleRiaReflect.ShowMessageBoxError("Source and Destination Path are Equal", string.Format("The File Path of the Source Database {0} and the Destination Database {1} on Server {2} are identical.\nThis should never occur and points to a misconfiguration.", DatabaseNameSrc, DatabaseNameDest, credentialDest.Server));
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credentialSrc);
                // A command timeout of 0 means no limit in ADO.NET. It is set on both connections
                // so long backups and restores are not cut off.
                db.Timeout_Command = 0;

                DB_Default dbdest = DB_Default.Create(credentialDest);
                dbdest.Timeout_Command = 0;

                string sqlbackup = string.Format("BACKUP DATABASE [{0}] TO DISK = '{1}\\{2}.Welnenix Backup' WITH INIT, NAME = '{2} Backup', INIT , FORMAT",
                    DatabaseNameSrc.Replace("]", "]]"),
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''"));

                DataType.NQRetVal nqBackup = db.RunSQLCommandTextExecuteNonQuery(sqlbackup);
                if (nqBackup.Type == DataType.NQRetValEnum.FAILED)
                {
                    ValleRiaReflect.ShowMessageBoxError("Backup of Source Database Failed", string.Format("The Backup of Database '{0}' failed on Server Instance '{1}' in Path '{2}' with SQL Error {3}.", DatabaseNameSrc, credentialSrc.ServerOrServerNInstance, DestPath, nqBackup.ErrorMsg));
                    return false;
                }

                string LogicalName_Data = string.Empty;
                string LogicalName_Log = string.Empty;

                sqlbackup = string.Format("RESTORE FILELISTONLY FROM DISK = '{0}\\{1}.Welnenix Backup' WITH FILE = 1",
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''"));

                // The file list is read through the source connection, which wrote the backup.
                DataType.DSRetVal dsfn = db.RunSQLTextFillDataSet(sqlbackup);
                if (!dsfn.IsValidValue)
                {
                    ValleRiaReflect.ShowMessageBoxError("Retrieval of Logical Names Failed", string.Format("The retrieval of Logical Names for Database '{0}' failed for Server Instance '{1}' in Path '{2}' with SQL Error {3}.", DatabaseNameSrc, credentialSrc.ServerOrServerNInstance, DestPath, dsfn.ErrorMsg));
                    return false;
                }

                foreach (DataRow row in dsfn.Value.Tables[0].Rows)
                {
                    switch (row["Type"].ToString())
                    {
                        case "D":
                            LogicalName_Data = row["LogicalName"].ToString();
                            break;
                        case "L":
                            LogicalName_Log = row["LogicalName"].ToString();
                            break;
                    }
                }

                if (string.IsNullOrEmpty(LogicalName_Data) || string.IsNullOrEmpty(LogicalName_Log))
                {
                    ValleRiaReflect.ShowMessageBoxError("Retrieval of Logical Names Failed", string.Format("The retrieval of Logical Names for Database '{0}' failed for Server Instance '{1}' in Path '{2}'.", DatabaseNameSrc, credentialSrc.ServerOrServerNInstance, DestPath));
                    return false;
                }

                // The restore reads the backup from the source folder and moves the data and log
                // into DestPath under the destination name, for example E:\SQL2\Clinic.dat.
                sqlbackup = string.Format("RESTORE DATABASE [{0}] FROM DISK = '{1}\\{2}.Welnenix Backup' WITH FILE = 1, MOVE '{3}' TO '{5}\\{6}.dat', MOVE '{4}' TO '{5}\\{6}_log.ldf', RECOVERY, REPLACE",
                    DatabaseNameDest.Replace("]", "]]"),
                    SourcePath.Replace("'", "''"),
                    DatabaseNameSrc.Replace("'", "''"),
                    LogicalName_Data.Replace("'", "''"),
                    LogicalName_Log.Replace("'", "''"),
                    DestPath.Replace("'", "''"), DatabaseNameDest.Replace("'", "''"));

                // The restore runs on the destination instance. It is tried a second time after a
                // failure before the error is shown.
                nqBackup = dbdest.RunSQLCommandTextExecuteNonQuery(sqlbackup);
                if (nqBackup.Type == DataType.NQRetValEnum.FAILED)
                {
                    nqBackup = dbdest.RunSQLCommandTextExecuteNonQuery(sqlbackup);
                    if (nqBackup.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Restore of Destination Database Failed", string.Format("The Restore of Database '{0}' failed on Server Instance '{1}' in Path '{2} with SQL Error {3}.", DatabaseNameSrc, credentialDest.ServerOrServerNInstance, DestPath, nqBackup.ErrorMsg));
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Enables or disables every trigger on every table of the named database, stopping at
            /// the first failure. Tables processed before a failure keep their new state. An
            /// invalid name or a failed table listing gives false, while a database with no tables
            /// gives true.
            /// </summary>
            public static bool EnableDisableAllTriggers(DataType.SQLLoginCredential credential, string DatabaseName, bool bEnable)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                string[] _Tables = SQLTable.Tables(credential.WithDatabaseName(DatabaseName));
                
                if (_Tables == null)
                {
                    return false;
                }

                //-------------------------------------------------------------

                bool bSuccess = true;

                DB_Default db = DB_Default.Create(credential.WithDatabaseName(DatabaseName));

                foreach (string _Table in _Tables)
                {
                    string sSql = string.Empty;
                    if (bEnable)
                    {
                        // Table names are not schema-qualified, so each one resolves through the
                        // connection's default schema.
                        sSql = string.Format("ALTER TABLE [{0}] ENABLE TRIGGER ALL", _Table.Replace("]", "]]"));
                    }
                    else
                    {
                        sSql = string.Format("ALTER TABLE [{0}] DISABLE TRIGGER ALL", _Table.Replace("]", "]]"));
                    }

                    bSuccess = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                    if (!bSuccess)
                    {
                        break;
                    }
                }

                return bSuccess;
            }

            /// <summary>
            /// Shrinks the database and then recounts its space usage. UPDATEUSAGE runs only if the
            /// shrink succeeded, and the result is false if either step fails.
            /// </summary>
            public static bool DatabaseShrink(DataType.SQLLoginCredential credential, string DatabaseName)
            {
                if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Format("DBCC SHRINKDATABASE ([{0}])", DatabaseName.Replace("]", "]]"));

                bool res = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                if (res)
                {
                    sSql = string.Format("DBCC UPDATEUSAGE ([{0}])", DatabaseName.Replace("]", "]]"));
                    res = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                return res;
            }
        }

        /// <summary>
        /// Table-level helpers. Each connects to the database named in the credential.
        /// </summary>
        public static class SQLTable
        {
            /// <summary>
            /// Applies the action for all table permissions on the specified table to the specified user.
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool TableUserPermissionsAll(DataType.SQLLoginWithDBCredential credential, string Username, string TableName, DataType.SQLPermissionAction action)
            {
                return TableUserPermissions(credential, Username, TableName, DataType.SQLTablePermission_All(), action);
            }

            /// <summary>
            /// Applies the action for the given permissions on the specified table to the specified user.
            /// </summary>
            /// <returns>True if command did not fail, false otherwise.</returns>
            public static bool TableUserPermissions(DataType.SQLLoginWithDBCredential credential, string Username, string TableName, DataType.SQLTablePermission[] permissions, DataType.SQLPermissionAction action)
            {
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(TableName) || permissions == null)
                {
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                // Table name, user, action and permission list go to DataType's builder, which
                // produces the full GRANT, DENY or REVOKE style statement text.
                string sSql = DataType.BuildSQLTablePermissionsStr(TableName, Username, action, permissions);

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Rebuilds all indexes on the specified table with a fill factor of 90.
            /// </summary>
            /// <param name="TableName">Name of the table to reindex.</param>
            /// <returns>True if no error occured. False otherwise.</returns>
            public static bool TableReindex(DataType.SQLLoginWithDBCredential credential, string TableName)
            {
                // A table that does not exist gives false without running DBCC.
                if (!TableExists(credential, TableName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                //   /*    Re-index all the indices */
                string sSql = string.Format("DBCC DBREINDEX([{0}], \" \", 90);", TableName.Replace("]", "]]"));

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Checks whether the table exists.
            /// </summary>
            /// <returns>True if the table was found, false otherwise.</returns>
            public static bool TableExists(DataType.SQLLoginWithDBCredential credential, string TableName)
            {
                // Matches the bare name in sys.tables. A table with that name in any schema
                // counts.
                if (string.IsNullOrEmpty(TableName))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                string sqlTest2 = "SELECT [name] FROM sys.Tables WHERE [name]=@tableName ORDER BY [name]";

                // The name is sent as a parameter, so it needs no escaping here.
                return (db.RunSQLCommandTextExecuteScalar(sqlTest2, "tableName", TableName).Type == DataType.ESRetValEnum.VALUE_FETCHED);
            }

            /// <summary>
            /// Checks whether the table exists, using INFORMATION_SCHEMA.
            /// </summary>
            /// <returns>True if the table was found, false otherwise.</returns>
            public static bool TableExistsSQL2000(DataType.SQLLoginWithDBCredential credential, string TableName)
            {
                // Same test through INFORMATION_SCHEMA.TABLES, limited to base tables. It works on
                // servers that have no sys.tables.
                if (string.IsNullOrEmpty(TableName))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                string sSql = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.Tables WHERE TABLE_TYPE ='BASE TABLE' AND TABLE_NAME = @tableName";

                return (db.RunSQLCommandTextExecuteScalar(sSql, "tableName", TableName).Type == DataType.ESRetValEnum.VALUE_FETCHED);
            }

            /// <summary>
            /// Retrieve table names.
            /// </summary>
            /// <returns>Array of string names or null if an error occured.</returns>
            public static string[] Tables(DataType.SQLLoginWithDBCredential credential)
            {
                // Names are returned without schema, sorted by name. The result is null on failure
                // and an empty array for a database with no tables.
                string sqlText = "SELECT [name] FROM sys.Tables ORDER BY [name]";

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> tables = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        tables.Add(row["name"].ToString());
                    }

                    return tables.ToArray();
                }

                return null;
            }

            /// <summary>
            /// Retrieve table names qualified with the dbo schema.
            /// </summary>
            /// <returns>Array of string names or null if an error occured.</returns>
            public static string[] TablesFullSQL(DataType.SQLLoginWithDBCredential credential)
            {
                string sqlText = "SELECT [name] FROM sys.Tables ORDER BY [name]";

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal result = db.RunSQLTextFillDataSet(sqlText);

                if (result.IsValidValue)
                {
                    List<string> tables = new List<string>();

                    foreach (DataRow row in result.Value.Tables[0].Rows)
                    {
                        // Every name is prefixed with [dbo] whatever its real schema, and closing
                        // brackets are doubled: a]b becomes [dbo].[a]]b].
                        tables.Add(string.Format("{0}.[{1}]", "[dbo]", row["name"].ToString().Replace("]", "]]")));
                    }

                    return tables.ToArray();
                }

                return null;
            }

            /// <summary>
            /// Defragments the specified index of the specified table.
            /// </summary>
            public static bool TableIndexDefrag(DataType.SQLLoginWithDBCredential credential, string TableName, string IndexName)
            {
                // The index name is only checked for emptiness, while the table name goes through
                // DataTypeValidation.
                if (!DataTypeValidation.IsValidTableName(TableName) || string.IsNullOrEmpty(IndexName))
                {
                    return false;
                }

                //-------------------------------------------------------------

                DB_Default db = DB_Default.Create(credential);

                // The database name comes from the credential, so it must match the database this
                // credential connects to.
                string sSql = string.Format("DBCC INDEXDEFRAG ([{0}], [{1}], [{2}]) WITH NO_INFOMSGS", credential.Database.Replace("]", "]]"), TableName.Replace("]", "]]"), IndexName.Replace("]", "]]"));

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
            }

            /// <summary>
            /// Renames through sp_rename after both names pass validation and the old table is
            /// found. The new name's existence is not checked, so a clash surfaces as a failed
            /// call.
            /// </summary>
            public static bool TableRename(DataType.SQLLoginWithDBCredential credential, string TableName, string TableNameNew)
            {
                if (!DataTypeValidation.IsValidTableName(TableName) || !DataTypeValidation.IsValidTableName(TableNameNew))
                {
                    return false;
                }

                //-------------------------------------------------------------

                if (!TableExists(credential, TableName))
                {
                    return false;
                }

                DB_Default db = DB_Default.Create(credential);

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery_SP("sp_rename", "objname", TableName, "newname", TableNameNew).Type;
            }

            /// <summary>
            /// No validation or existence check; the table name is only bracket-escaped. A missing
            /// table makes ALTER TABLE fail, which gives false.
            /// </summary>
            public static bool EnableDisableTableTriggers(DataType.SQLLoginWithDBCredential credential, string TableName, bool bEnable)
            {
                DB_Default db = DB_Default.Create(credential);

                string sSql = string.Empty;
                if (bEnable)
                {
                    sSql = string.Format("ALTER TABLE [{0}] ENABLE TRIGGER ALL", TableName.Replace("]", "]]"));
                }
                else
                {
                    sSql = string.Format("ALTER TABLE [{0}] DISABLE TRIGGER ALL", TableName.Replace("]", "]]"));
                }

                return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql, "tableName", TableName).Type;
            }

            /// <summary>
            /// Runs the lsp_GetLockTables procedure with the two table names. It returns true when
            /// the first result table has at least one row, shows a message box and returns false
            /// when the call fails, and returns false for an empty result.
            /// </summary>
            public static bool GetLockTables(DataType.SQLLoginWithDBCredential credential, string TableName1, string TableName2)
            {
                bool bLocked = false;
                int cntLock = 0;

                DB_Default db = DB_Default.Create(credential);
                DataType.DSRetVal ret = db.RunSQLTextFillDataSet_SP(lsSQLScriptPractice.lsp_GetLockTables.ToString(), "Table1", TableName1, "Table2", TableName2);

                if (ret.Type == DataType.DSRetValEnum.FAILED)
                {
                    ValleRiaReflect.ShowMessageBoxError("lsp_GetLockTables Failed", string.Format("Error: '{0}'.", ret.ErrorMsg));
                    return false;
                }

                // The loop stops after the first row, so cntLock is only ever 0 or 1.
                foreach (DataRow dr in ret.Value.Tables[0].Rows)
                {
                    cntLock++;
                    break;
                }

                if(cntLock>0)
                    bLocked = true; //one or more users logged in

                return bLocked;
            }
        }
        #endregion //Spec Classifications

        /// <summary>
        /// Application-specific setup built on the general helpers: shared database creation,
        /// practice database creation and attach, legacy instance migration, upgrade scripts and
        /// the Admin and Report logins.
        /// </summary>
        public static class SQLWelnenixSpec
        {
            public const string WELNENIX_SHARED_DATABASE_NAME = "Welnenix SharedData";
            public const string WELNENIX_TUTORIAL_DATABASE_NAME = "Welnenix Tutorial";
            /// <summary>
            /// Combined with the server part of a name to give SERVER\WELNENIX_SQL, the legacy
            /// instance searched for during migration.
            /// </summary>
            public const string WELNENIX_LEGACY_INSTANCE_NAME = "WELNENIX_SQL";

            /// <summary>
            /// Used for the first connection to the legacy instance, which reads its version and
            /// checks its tables. The credential is later replaced by one for the master user.
            /// </summary>
            private const string WELNENIX_LEGACY_SECURITY_USER_NAME = "Welnenix Security User";
            private const string WELNENIX_LEGACY_SECURITY_USER_PASSWORD = "<LEGACY_SECURITY_PASSWORD>";

            /// <summary>
            /// Passed to the legacy assembly to look up its password. It is also the user name of
            /// the credential returned for the legacy instance.
            /// </summary>
            public const string WELNENIX_LEGACY_MASTER_USER_NAME = "Welnenix User";
            /// <summary>
            /// Used as login, database user and schema name. CreateAllLoginsNUsers also writes
            /// 'Report' and 'Admin' literally in its sp_change_users_login calls, so renaming these
            /// constants needs those strings changed too.
            /// </summary>
            public const string WELNENIX_REPORT_USER = "Report";
            public const string WELNENIX_ADMIN_USER = "Admin";

            public static string[] WelnenixSQLUserNames
            {
                // A new array is built on each read, so a caller that changes its copy does not
                // change what later callers see.
                get { return new string[] { WELNENIX_REPORT_USER, WELNENIX_ADMIN_USER }; }
            }

            /// <summary>
            /// Set while the upgrade script list includes the repeating-appointments step, and
            /// cleared only after the follow-up script runs successfully. Being static, it holds
            /// for every credential in the process.
            /// </summary>
            static bool s_WeMUSTperform_18_005_WorkArround_ScriptCall;

            /// <summary>
            /// Finds the legacy instance on the credential's server, lists its practice databases,
            /// lets the user pick some and copies each into the credential's instance under the
            /// same name, showing progress and a summary. When no legacy instance is found it says
            /// so only if bLetUserKnowIfNotFound is set.
            /// </summary>
            private static void WelnenixLegacyInstanceMigrationWizard(DataType.SQLLoginCredential credential, bool bLetUserKnowIfNotFound)
            {
                DataType.SQLLoginCredential credentialLegacy = null;

                // Besides the yes/no answer, the out credential carries the master user and
                // retrieved password needed to read the legacy databases.
                bool CheckLegacyInstance = CheckSQLServerForLegacyWelnenixInstance(credential.ServerOrServerNInstance, out credentialLegacy);

                if (!CheckLegacyInstance)
                {
                    if (bLetUserKnowIfNotFound)
                    {
                        // Just Let the user know in this instance, the intance is not there
                        // So no need to let it know automatically, especially before the databases
                        // are checked
                        ValleRiaReflect.ShowMessageBoxInfo("No Legacy Instance Found", string.Format("No WELNENIX_SQL Instance was found on Server {0}.", credential.Server));
                    }

                    return;
                }

                if (CheckLegacyInstance && credentialLegacy != null)
                {
                    // The welnenix instance was found now lets look for the kind of databases availble to move

                    string[] allDatabases = null;

                    // Legacy SQL_SERVER_2000 instances are listed through sysdatabases. Newer ones
                    // use sys.databases.
                    if (SQLGeneral.SQLServerVersion(credentialLegacy) == DataType.SQLServerVersion.SQL_SERVER_2000)
                    {
                        allDatabases = SQLDatabase.DatabasesListNonDefaultLegacySQL2000(credentialLegacy);
                    }
                    else
                    {
                        allDatabases = SQLDatabase.DatabasesListNonDefault(credentialLegacy);
                    }

                    System.Collections.Generic.List<string> lstDatabases = new System.Collections.Generic.List<string>();

                    // A null list from a failed query is treated as empty, which leads to the "no
                    // databases" message.
                    foreach (string database in allDatabases ?? new string[0])
                    {
                        // Only databases that pass the practice-database check are offered to the
                        // user.
                        if (WelnenixSpec.IsValidPracticeDBQuickCheck(credentialLegacy, database))
                        {
                            lstDatabases.Add(database);
                        }
                    }

                    if (lstDatabases.Count <= 0)
                    {
                        ValleRiaReflect.ShowMessageBoxInfo("No Legacy Databases Found", string.Format("No Practice Databases in WELNENIX_SQL Instance were found on Server {0}.", credential.Server));
                    }
                    else if (lstDatabases.Count >= 1)
                    {
                        string[] databasesSelected = DALDialogs.DialogLetUserSelectDatabases(lstDatabases.ToArray());

                        if (databasesSelected != null && databasesSelected.Length >= 1)
                        {
                            int nLength = databasesSelected.Length;

                            // Runs inside the progress window started below. It captures nLength,
                            // databasesSelected and both credentials.
                            Intermediator intermediator = (ref ProgressBar_Intermediator progress) =>
                            {
                                int cntSuccess = 0;

                                // The loop also ends when the user cancels in the progress window.
                                for (int i = 0; (i < nLength) && (!progress.UserCancelled); i++)
                                {
                                    string strDbName = databasesSelected[i];

                                    // Update The Form
                                    progress.SetTaskText(string.Format("Working on {0}", strDbName), i + 1, nLength);
                                    progress.SetProgress(i + 1);

                                    // Perform Copy of Database
                                    if (!SQLDatabase.DatabaseCopySepInst(credentialLegacy, strDbName, credential, strDbName))
                                    {
                                        // On failure: with a single database the loop just
                                        // continues and so ends. At the last of several databases
                                        // the condition is false and the loop breaks, with no
                                        // prompt. Otherwise the user is asked, and anything but No
                                        // continues. Example: with 3 selected and the 2nd failing,
                                        // the prompt says 1 database is left.
                                        if (nLength <= 1 || ((i != (nLength - 1)) && ValleRiaReflect.ShowMessageBoxCustom("Last Database Migration Failed", string.Format("The last migration of Database {0} from SQL Server Instance {1} to SQL Server Instance {2} failed.\nHowever There are {3} Databases left to Migrate. Would you like to Continue?", strDbName, credentialLegacy.ServerOrServerNInstance, credential.ServerOrServerNInstance, (nLength - i) - 1), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.No))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        cntSuccess++;
                                    }
                                }

                                // cntSuccess picks the summary: all copied, some copied, or none.
                                // Cancelling before any copy also counts as none and shows the
                                // error message.
                                if (cntSuccess == nLength)
                                {
                                    ValleRiaReflect.ShowMessageBoxInfo("Database Migration Succeeded", string.Format("{0} out of {1} Databases were successfully copied from SQL Server Instance {2} to SQL Server Instance {3}", cntSuccess, nLength, credentialLegacy.ServerOrServerNInstance, credential.ServerOrServerNInstance));
                                }
                                else if (cntSuccess > 0 && cntSuccess < nLength)
                                {
                                    ValleRiaReflect.ShowMessageBoxWarning("Database Migration Incomplete", string.Format("Only {0} out of {1} Databases were successfully copied from SQL Server Instance {2} to SQL Server Instance {3}", cntSuccess, nLength, credentialLegacy.ServerOrServerNInstance, credential.ServerOrServerNInstance));
                                }
                                else if (cntSuccess == 0)
                                {
                                    ValleRiaReflect.ShowMessageBoxError("Database Migration Failed", string.Format("{0} out of {1} Databases were successfully copied from SQL Server Instance {2} to SQL Server Instance {3}", cntSuccess, nLength, credentialLegacy.ServerOrServerNInstance, credential.ServerOrServerNInstance));
                                }

                                return System.Windows.Forms.DialogResult.None;
                            };

                            // The progress range 1 to nLength matches SetProgress(i + 1) inside
                            // the loop.
                            ValleRiaReflect.ShowProgress(false, false, "Legacy Database Migration", 1, nLength, intermediator, null);
                        }
                    }
                }
            }

            public static bool CheckSQLInstanceForWelnenixUse(DataType.SQLLoginCredential credential)
            {

                // Runs the check without forcing the legacy search, so migration is offered only
                // when the shared database is missing.
                return CheckSQLInstanceForWelnenixUse(credential, false);
            }

            public static bool CheckSQLInstanceForWelnenixUse(DataType.SQLLoginCredential credential, bool bForceLegacyInstanceCheck)
            {
                // Existence is read before any setup, so the legacy search can run before
                // SharedDatabaseCreate adds the database.
                bool TheSharedDatabaseExists = SQLDatabase.DatabaseExists(credential, SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME);

                // If Not forced
                // Check the Shared Database Status, If it doesnt Exit Check for Legacy
                if (bForceLegacyInstanceCheck || !TheSharedDatabaseExists)
                {
                    // The wizard announces a missing legacy instance only when forced. In the
                    // automatic case it stays silent.
                    WelnenixLegacyInstanceMigrationWizard(credential, bForceLegacyInstanceCheck);

                }

                // Make Sure the Shared Dabase exists
                if (!SharedDatabaseCreate(credential, credential.Password))
                {
                    // SharedDatabaseCreate gets credential.Password as the initial password for
                    // the Admin and Report logins and returns false when it is empty. A credential
                    // with an empty password therefore fails at this step.
                    return false;
                }

                // Make Sure the Practice List in the Shared Database exists
                if (!SQLServerSpec.SQLTable.TableExists(credential.WithDatabaseName(SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME), "Practice List"))
                {
                    // Success needs the "Practice List" table in the shared database, presumably
                    // created by the table scripts.
                    return false;
                }

                // When complete return true
                return true;
            }

            public static bool CheckSQLServerForLegacyWelnenixInstance(string ServerOrServerNInstance, out DataType.SQLLoginCredential credentialLegacy)
            {
                // A null assembly makes the overload below load the legacy core assembly from
                // disk.
                return CheckSQLServerForLegacyWelnenixInstance(null, ServerOrServerNInstance, out credentialLegacy);
            }

            /// <summary>
            /// Looks for SERVER\WELNENIX_SQL, checks it can answer with a version, checks on
            /// SQL_SERVER_2000 that the login database and table exist, and gets the master user's
            /// password from the legacy core assembly. On success the out value is a credential for
            /// that master user. Any failure returns false, often after a message box.
            /// </summary>
            public static bool CheckSQLServerForLegacyWelnenixInstance(System.Reflection.Assembly WelnenixLegacyCoreAssembly, string ServerOrServerNInstance, out DataType.SQLLoginCredential credentialLegacy)
            {
                credentialLegacy = null;

                if (!DataTypeValidation.IsValidServerOrServerNInstanceName(ServerOrServerNInstance))
                {
                    return false;
                }

                string ServerName = string.Empty;
                string ServerInstance = string.Empty;

                if (!DataType.SplitServerOrServerNInstance(ServerOrServerNInstance, out ServerName, out ServerInstance))
                {
                    return false;
                }

                // Only the server part of the input is kept. HOST\SQLEXPRESS becomes
                // HOST\WELNENIX_SQL.
                string ServerNInstance = ServerName + "\\" + SQLWelnenixSpec.WELNENIX_LEGACY_INSTANCE_NAME;

                // The out value is set here already, so several false returns below leave it
                // non-null. Callers must go by the return value, not by a null check.
                credentialLegacy = new DataType.SQLLoginCredential(ServerNInstance, SQLWelnenixSpec.WELNENIX_LEGACY_SECURITY_USER_NAME, SQLWelnenixSpec.WELNENIX_LEGACY_SECURITY_USER_PASSWORD);

                //-------------------------------------

                DataType.SQLServerVersion CredentialLegacySQLServerVersion = DataType.SQLServerVersion.SQL_SERVER_2000;
                try
                {
                    CredentialLegacySQLServerVersion = SQLServerSpec.SQLGeneral.SQLServerVersion(credentialLegacy);
                }
                catch (Exception ex)
                {
                    // Version 0 means no answer, which is the normal case when no legacy instance
                    // exists, so it returns false silently. Any other failure is shown to the
                    // user.
                    if (ex.Message != "Version 0 is Not a Correct Version")
                    {
                        ValleRiaReflect.ShowMessageBoxError("SQL Version Information Not Accessible Or Not Supported", ex.Message);
                    }

                    return false;
                }

                DataType.SQLLoginCredential credentialLegacySecurity = new DataType.SQLLoginCredential(credentialLegacy.ServerOrServerNInstance, SQLWelnenixSpec.WELNENIX_LEGACY_SECURITY_USER_NAME, SQLWelnenixSpec.WELNENIX_LEGACY_SECURITY_USER_PASSWORD);

                // These table checks run only for SQL_SERVER_2000 legacy instances.
                if (CredentialLegacySQLServerVersion == DataType.SQLServerVersion.SQL_SERVER_2000)
                {
                    DB_Default db = DB_Default.Create(credentialLegacySecurity);

                    string sqlGetD1 = "SELECT NAME FROM sysdatabases WHERE NAME = 'Welnenix User Logins'";
                    if (db.RunSQLCommandTextExecuteScalar(sqlGetD1).Type != DataType.ESRetValEnum.VALUE_FETCHED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Welnenix User Logins Database Doesn't Exists", string.Format("Welnenix User Logins Database doesn't exist on Legacy SQL Server Instance {0}. Please Upgrade Instance to a newer Version of Welnenix.", credentialLegacy.ServerOrServerNInstance));
                        return false;
                    }

                    // WithDatabaseName makes the next query run inside Welnenix User Logins, so
                    // INFORMATION_SCHEMA describes that database.
                    DB_Default db1 = DB_Default.Create(credentialLegacySecurity.WithDatabaseName("Welnenix User Logins"));

                    sqlGetD1 = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Login Password'";
                    if (db1.RunSQLCommandTextExecuteScalar(sqlGetD1).Type != DataType.ESRetValEnum.VALUE_FETCHED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Welnenix Login Password Table Doesn't Exists", string.Format("Welnenix Login Password Table doesn't exist on Legacy SQL Server Instance {0} in Database {1}. Please Upgrade Instance to a newer Version of Welnenix.", credentialLegacy.ServerOrServerNInstance, "Welnenix User Logins"));
                        return false;
                    }
                }

                string strPasswd = string.Empty;

                if (WelnenixLegacyCoreAssembly == null)
                {
                    // LoadFrom resolves a relative path against the process's current directory.
                    // If the file is missing it throws, and nothing here catches that exception.
                    WelnenixLegacyCoreAssembly = System.Reflection.Assembly.LoadFrom("WelnenixLegacyCore.dll");
                }

                if (WelnenixLegacyCoreAssembly != null)
                {
                    // GetType with throwOnError false gives null for a missing type. strPasswd
                    // then stays empty and the error message below is shown.
                    Type type = WelnenixLegacyCoreAssembly.GetType("Welnenix.Legacy.Core", false);
                    if (type != null)
                    {
                        // The method is static so no instance is passed
                        var methodArgs = new object[] { SQLWelnenixSpec.WELNENIX_LEGACY_MASTER_USER_NAME, credentialLegacy.ServerOrServerNInstance };

                        // Then Get the method
                        strPasswd = (string)type.GetMethod("GetPasswordFromLegacyUserLoginsDB").Invoke(null, methodArgs);
                    }
                }

                // An empty password, from a missing type or from what the legacy method returned,
                // ends the check with an error.
                if (string.IsNullOrEmpty(strPasswd))
                {
                    ValleRiaReflect.ShowMessageBoxError("Welnenix Login Password Retrival Failed", string.Format("Welnenix Login Password Retrival Failed for Instance {0} in Database {1}. Please Upgrade Instance to a newer version of Welnenix.", credentialLegacy.ServerOrServerNInstance, "Welnenix User Logins"));
                    return false;
                }

                credentialLegacy = null;
                // The returned credential uses the same SERVER\WELNENIX_SQL name with the master
                // user and its retrieved password.
                credentialLegacy = new DataType.SQLLoginCredential(ServerNInstance, SQLWelnenixSpec.WELNENIX_LEGACY_MASTER_USER_NAME, strPasswd);

                return true;
            }

            /// <summary>
            /// Same as DatabasesListNonDefault but also leaves out the shared database, compared
            /// ignoring case. Gives an empty array when listing fails.
            /// </summary>
            public static string[] DatabasesListNonDefaultAndNonCoreWelnenix(DataType.SQLLoginCredential credential)
            {
                List<string> dbList = new List<string>();

                string[] dbs = SQLServerSpec.SQLDatabase.DatabasesListAll(credential);

                if (dbs == null)
                {
                    return dbList.ToArray();
                }

                foreach (string dbn in dbs)
                {
                    if (!DataTypeValidation.IsSQLDefaultDatabase(dbn) && dbn.ToUpper() != SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME.ToUpper())
                    {
                        dbList.Add(dbn);
                    }
                }

                return dbList.ToArray();
            }

            /// <summary>
            /// Makes credential.User the database owner, then makes sure the Admin and Report
            /// logins and users exist and are mapped to each other. Later steps run only when the
            /// earlier one succeeded. The result reflects only the owner change and the two mapping
            /// calls, because the create helpers' results are ignored.
            /// </summary>
            public static bool CreateAllLoginsNUsers(DataType.SQLLoginWithDBCredential credential, string Password, bool bForcePermissionSet)
            {
                bool bRes = false;

                DB_Default db = DB_Default.Create(credential);

                //Update the owner of the database to the current login
                string sSql = string.Empty;
                    // sp_changedbowner works on the database the credential connects to. If it
                    // fails, nothing else runs and the method returns false.
                    sSql = string.Format("EXEC sp_changedbowner @loginame = '{0}'", credential.User.Replace("'", "''"));
                bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;

                if (bRes)
                {
                    // Admin is created or re-permissioned when forced, or when either its login or
                    // its database user is missing.
                    if (bForcePermissionSet || !AdminLoginExists(credential) || !AdminUserExists(credential))
                    {
                        AdminLoginNUserCreate(credential, Password, bForcePermissionSet);
                    }

                    // Update_One maps the database user 'Admin' to the server login 'Admin' by
                    // SID. This links the user again after an attach or restore brings it in with
                    // a SID no login has.
                    sSql = "EXEC sp_change_users_login 'Update_One' , 'Admin' , 'Admin'";
                    bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                if (bRes)
                {
                    // Report follows the same rule as Admin: forced, or login or user missing.
                    if (bForcePermissionSet || !ReportLoginExists(credential) || !ReportUserExists(credential))
                    {
                        ReportLoginNUserCreate(credential, Password, bForcePermissionSet);
                    }

                    sSql = "EXEC sp_change_users_login 'Update_One' , 'Report' , 'Report'";
                    bRes = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sSql).Type;
                }

                return bRes;
            }

            /// <summary>
            /// Creates an empty practice database in the default folder with no attach fallback,
            /// then creates and re-permissions the Admin and Report logins with the given password.
            /// An empty password stops it before anything is created.
            /// </summary>
            public static bool PracticeDatabaseCreate(DataType.SQLLoginCredential credential, string DatabaseName, string InitialLoginsPassword)
            {
                if (string.IsNullOrEmpty(InitialLoginsPassword))
                {
                    // no password no nothing!
                    return false;
                }

                if (!SQLServerSpec.SQLDatabase.DatabaseCreate(credential, DatabaseName, "", false))
                {
                    return false;
                }

                if (!CreateAllLoginsNUsers(credential.WithDatabaseName(DatabaseName), InitialLoginsPassword, true))
                {
                    return false;
                }


                return true;
            }

            /// <summary>
            /// Attaches practice files and then sets up logins and users. Unlike
            /// PracticeDatabaseCreate, an empty password is replaced by the connecting credential's
            /// password.
            /// </summary>
            public static bool PracticeDatabaseAttach(DataType.SQLLoginCredential credential, string DatabaseName, string[] strFileNames, string InitialLoginsPassword)
            {
                if (string.IsNullOrEmpty(InitialLoginsPassword))
                {
                    InitialLoginsPassword = credential.Password;
                }


                if (!SQLServerSpec.SQLDatabase.DatabaseAttach(credential, DatabaseName, strFileNames))
                {
                    return false;
                }

                if (!CreateAllLoginsNUsers(credential.WithDatabaseName(DatabaseName), InitialLoginsPassword, true))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Returns true at once when the tutorial database exists. Otherwise it attaches files
            /// named after it from master's folder, for example D:\SQL\Welnenix Tutorial.dat and
            /// D:\SQL\Welnenix Tutorial_log.ldf, so those files must already be there.
            /// </summary>
            public static bool AddTutorialDatabase(DataType.SQLLoginCredential credential)
            {
                if (SQLServerSpec.SQLDatabase.DatabaseExists(credential, SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME))
                {
                    return true;
                }

                string SQLServerDataPath;
                SQLServerSpec.SQLGeneral.SQLServerDefaultPath(credential, "", out SQLServerDataPath);
                // An empty folder, meaning the master lookup failed, stops the attach.
                if (string.IsNullOrEmpty(SQLServerDataPath))
                {
                    return false;
                }


                if (!PracticeDatabaseAttach(credential, SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME, new string[] { string.Format("{0}\\{1}.dat", SQLServerDataPath, SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME), string.Format("{0}\\{1}_log.ldf", SQLServerDataPath, SQLWelnenixSpec.WELNENIX_TUTORIAL_DATABASE_NAME) }, credential.Password))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Creates the shared database when it is missing, then installs or upgrades its
            /// tables, runs its conversion script and sets up logins with the given password. The
            /// table and conversion results are not checked, so only a failed create or failed
            /// login setup returns false.
            /// </summary>
            public static bool SharedDatabaseCreate(DataType.SQLLoginCredential credential, string InitialLoginsPassword)
            {
                if (string.IsNullOrEmpty(InitialLoginsPassword))
                {
                    // no password no nothing!
                    return false;
                }


                // Create the SharedData Database if it doesnt exists
                if (!SQLServerSpec.SQLDatabase.DatabaseExists(credential, SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME))
                {
                    // The attach fallback is on, so data and log files left from an earlier shared
                    // database are reattached rather than failing the create.
                    if (!SQLServerSpec.SQLDatabase.DatabaseCreate(credential, SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME, "", true))
                    {
                        ValleRiaReflect.ShowMessageBoxError("Failure to Create Welnenix SharedData", "Check the SQL Server and Data Path");
                        return false;
                    }
                }

                // Make sure Welnenix SharedData has the correct tables.
                InstallOrUpgradeTablesInDatabase(credential.WithDatabaseName(WELNENIX_SHARED_DATABASE_NAME), ResourceHelper.SQLScriptDB.SharedDB);

                // Execute Conversion_2013 Script
                ExecuteConversionSharedDB_Scripts(credential.WithDatabaseName(WELNENIX_SHARED_DATABASE_NAME), ResourceHelper.SQLScriptDB.SharedDB);

                // Create or Update Logins and Users
                if (!CreateAllLoginsNUsers(credential.WithDatabaseName(WELNENIX_SHARED_DATABASE_NAME), InitialLoginsPassword, true))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// For each table script of the chosen resource group, it runs the full script when no
            /// version is recorded or the table is missing. When the recorded version is older than
            /// the compiled one, it runs only the statements after the recorded version. A later or
            /// equal recorded version needs nothing. A failing script marks the result false but
            /// the loop continues with the next.
            /// </summary>
            private static bool InstallOrUpgradeTablesInDatabase(DataType.SQLLoginWithDBCredential credential, ResourceHelper.SQLScriptDB dbResourceToUse)
            {
                bool bSuccess = true;

                // Without script names there is nothing to check, and the method reports failure.
                string[] scriptNames = ResourceHelper.GetSQLScriptNames(dbResourceToUse, ResourceHelper.SQLScriptType.Tables);

                if (scriptNames == null)
                {
                    return false;
                }


                // Go Through the script names making sure the tables are in place
                // and if they were not in place but there is a table script present
                // that means that it has accumulated all the updated commands
                // and that we should issue the command.

                // In the scenario where the tables and script exists but the table version is not greater
                // than what's in the script then we do not issue the command.
                foreach (string scriptname in scriptNames)
                {
                    // Get the table name of the script we are probing for existence
                    string tableName = ResourceHelper.GetTableNameFromScriptName(scriptname);

                    // Get the script version compiled into the resources
                    Version scriptVersionCompiled = null;

                    // Get the SQL Text From the SQL Script
                    string[] sql = ResourceHelper.GetExecutableSqlTextFromSQLScript(scriptname, null, out scriptVersionCompiled, dbResourceToUse, ResourceHelper.SQLScriptType.Tables);

                    // Versions are stored under the script name with its comment removed. An empty
                    // string means no record or a failed read, and both lead to the full script.
                    string strVersionTableActual = SQLScriptVersioningTableRetrieveValue(credential, ResourceHelper.GetScriptNameWithoutComment(scriptname));
                    Version VersionTableActual = null;
                    if (!string.IsNullOrEmpty(strVersionTableActual))
                    {
                        VersionTableActual = new Version(strVersionTableActual);
                    }

                    DB_Default db = DB_Default.Create(credential);

                    // A missing table gets the full script even when a version is recorded for it.
                    if (VersionTableActual == null || !SQLServerSpec.SQLTable.TableExists(credential, tableName))
                    {
                        bool bscriptops = false;
                        // An empty statement array leaves bscriptops false, which counts as a
                        // failure for that script.
                        foreach (string sqlit in sql)
                        {
                            bscriptops = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sqlit).Type;
                            if (!bscriptops)
                            {
                                break;
                            }
                        }

                        if (bscriptops)
                        {
                            // The compiled version is recorded only after every statement
                            // succeeded, so a partly run script is tried again on the next pass.
                            if (!SQLScriptVersioningTableInsertUpdateValue(credential, ResourceHelper.GetScriptNameWithoutComment(scriptname), scriptVersionCompiled.VersionString))
                            {
                                bSuccess = false;
                            }
                        }
                        else
                        {
                            bSuccess = false;
                        }
                    }
                    else if (VersionTableActual.CompareTo(scriptVersionCompiled) < 0)
                    {
                        // Passing the stored version asks for only the statements after it. The
                        // out parameter refreshes the compiled version that is then recorded.
                        sql = ResourceHelper.GetExecutableSqlTextFromSQLScript(scriptname, VersionTableActual, out scriptVersionCompiled, dbResourceToUse, ResourceHelper.SQLScriptType.Tables);

                        bool bscriptops = false;
                        foreach (string sqlit in sql)
                        {
                            bscriptops = DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sqlit).Type;
                            if (!bscriptops)
                            {
                                break;
                            }
                        }

                        if (bscriptops)
                        {
                            if (!SQLScriptVersioningTableInsertUpdateValue(credential, ResourceHelper.GetScriptNameWithoutComment(scriptname), scriptVersionCompiled.VersionString))
                            {
                                bSuccess = false;
                            }
                        }
                        else
                        {
                            bSuccess = false;
                        }
                    }
                }

                // When complete return true
                return bSuccess;
            }

            /// <summary>
            /// Runs the fixed shared-database conversion script statement by statement with no
            /// command timeout. The first failure is shown and returns false.
            /// </summary>
            private static bool ExecuteConversionSharedDB_Scripts(DataType.SQLLoginWithDBCredential credential, ResourceHelper.SQLScriptDB dbResourceToUse)
            {
                string scriptname = null;
                Version scriptVersionCompiled = null;

                scriptname = ResourceHelper.SQLSharedDBScriptName_SQL.ConversionSharedDB_2013_18_008.ToString();
                string[] sql = ResourceHelper.GetExecutableSqlTextFromSQLScript(scriptname, null, out scriptVersionCompiled, dbResourceToUse, ResourceHelper.SQLScriptType.SQL);
                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing ConversionShareDB_2013_18_008 Script", _nq.ErrorMsg);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Runs one custom conversion script statement by statement with no command timeout.
            /// The first failure is shown in a message box and returns false, and statements
            /// already run stay applied.
            /// </summary>
            public static bool ExecuteConversion_2008_UpdateScript(DataType.SQLLoginWithDBCredential credential)
            {
                string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_SQL.Conversion_2008_15_001.ToString(), ResourceHelper.SQLScriptType.SQL);

                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Conversion 2008 Update Script", _nq.ErrorMsg);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Builds the list of upgrade scripts needed after a stored version, runs them in
            /// order, then records the newest version in the NDCWelnenix Version table. An empty
            /// version runs every step. Status text goes to the optional object through its
            /// SetLabel method found by reflection, and the label is set while the list is built,
            /// before any script runs.
            /// </summary>
            public static bool ExecuteConversion_2011_Update_Script(DataType.SQLLoginWithDBCredential credential, string strVersion, object DialogStatusLabelW)
            {
                System.Reflection.MethodInfo setlabelmethodinfo = null;
                try
                {
                    if (DialogStatusLabelW != null)
                    {
                        // Any object with a public SetLabel(string) method works. Without one,
                        // status updates are skipped.
                        setlabelmethodinfo = DialogStatusLabelW.GetType().GetMethod("SetLabel");
                    }
                }
                catch (Exception)
                {
                    setlabelmethodinfo = null;
                }


                List<ScriptStruc> lstScriptNames = new List<ScriptStruc>();

                if (string.IsNullOrEmpty(strVersion))
                {
                    strVersion = "LATEST_ALL";
                }
                else
                {
                    double dblversion;

                    // The version is read with the invariant culture, so 18.005 parses the same
                    // under any locale.
                    if (double.TryParse(strVersion, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out dblversion))
                    {
                        // Adding 0.001 moves to the next step. 18.005 becomes 18.006 and F03
                        // formats it as "18.006", so the switch starts at the step after the
                        // stored version. A value such as 18.5 becomes "18.501", which matches no
                        // case and reaches default with an empty list.
                        dblversion += 0.001;
                        strVersion = dblversion.ToString("F03", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Version Invalid So don't Execute
                        if (setlabelmethodinfo != null)
                        {
                            setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Version Invalid! Can't execute Upgrade" });
                        }
                        return false;
                    }
                }

                // Each case ends with goto into the next, so starting at any case adds that step
                // and every later one. Example: "18.010" adds the aging, ICD, trigger, table and
                // later steps, then default stamps 18.021.
                switch (strVersion)
                {
                    case "LATEST_ALL":
                    case "18.001":
                        {
                            // Version 18.001 & 18.002 - Add 'ROUTING NUMBER' Column to Insurance Plan Table
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2011_18_001.ToString()));
                        }
                        goto case "18.002";

                    case "18.002":
                    case "18.003":
                    case "18.004":
                    case "18.005":
                        {
                            // Version 18.005 - Fix Error in Repeating Appointments
                            // Update lsp_CreateRepeatedAppointments Sproc
                            lstScriptNames.Add(new ScriptStruc(
                                                            ResourceHelper.SQLScriptDB.Custom,
                                                            ResourceHelper.SQLScriptType.SQL,
                                                            ResourceHelper.SQLCustomScriptName_SQL.Conversion_2011_18_005.ToString()));

                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Converting Repeating Appointments" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_CreateRepeatedAppointments.ToString()));


                            // Static flag that
                            // ExecuteWelnenix_2011_18_005_WorkArroundScriptFixCall reads later. It
                            // stays set for the life of the process until that call succeeds.
                            s_WeMUSTperform_18_005_WorkArround_ScriptCall = true;

                        }
                        goto case "18.006";

                    case "18.006":
                        {
                            // Version 18.006 - Add Sprocs for Aging Report
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Creating PatientAging, ServiceAging Sprocs" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_PatientAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_ServiceAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_ARTotalAgingReport.ToString()));

                        }
                        goto case "18.007";

                    case "18.007":
                        {
                            // Version 18.007 - Add Sproc for Patient Custom Fields Update
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Creating Patient Custom Fields Update Sproc" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2011_18_007.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_PatCustFieldsUpdateFindIndexes.ToString()));
                            // Inline SQL runs the procedure that the previous entry creates, so
                            // the two entries must stay in this order.
                            lstScriptNames.Add(new ScriptStruc("EXEC dbo.lsp_PatCustFieldsUpdateFindIndexes "));

                        }
                        goto case "18.008";
                    case "18.008":
                        lstScriptNames.Add(new ScriptStruc(
                                                ResourceHelper.SQLScriptDB.PracticeDB,
                                                ResourceHelper.SQLScriptType.StoredProcs,
                                                ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_UpdateRepeatedAppointments.ToString()));
                        lstScriptNames.Add(new ScriptStruc(
                                                ResourceHelper.SQLScriptDB.PracticeDB,
                                                ResourceHelper.SQLScriptType.StoredProcs,
                                                ResourceHelper.SQLPracticeScriptName_StoredSproc.fnL_GetAppointmentPrevNext.ToString()));

                        goto case "18.009";
                    case "18.009":
                        {
                            // Version 18.009 - Add NickName Index on Patient Table
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Creating Patient Index NickName" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2013_18_008.ToString()));


                        }
                        goto case "18.010";

                    case "18.010":
                        {
                            // Version 18.010 - Aging Report SPROCS
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Creating PatientAging, ServiceAging, ARTotalAging, InsuranceAging, PatientLedger Sprocs" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_PatientAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_ServiceAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_ARTotalAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_InsuranceAgingReport.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.lsp_PatientLedgerReport.ToString()));
                        }
                        goto case "18.011";
                    case "18.011":
                    case "18.012":
                        {
                            // Version 18.011 and 18.012 - ICD-10 Updates
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Updating database for ICD-10" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2014_GA.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_MPIC_ImportTransaction.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_ZalveRen_CreateDiagnosis.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.Views,
                                                    ResourceHelper.SQLPracticeScriptName_Views.ZalveRen_Diagnosis_View.ToString()));
                        }
                        goto case "18.013";

                    case "18.013":
                        {
                            // Version 18.013 - 2014 SP1, Update ICD-10 Sproc
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Updating database for 2014 SP1" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_MPIC_ImportTransaction.ToString()));
                        }
                        goto case "18.014";

                    case "18.014":
                    case "18.015":
                    case "18.016":
                    case "18.017":
                        {
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Updating triggers for SQL 2012 compatibility" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2015_AllTriggers.ToString()));
                            if (setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Creating new tables for 2015" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.Tables,
                                                    ResourceHelper.SQLPracticeScriptName_Tables.PendingPatient.ToString()));
                        }
                        goto case "18.018";

                    case "18.018":
                    case "18.019":
                    case "18.020":
                        {
                            if(setlabelmethodinfo != null)
                            {
                                setlabelmethodinfo.Invoke(DialogStatusLabelW, new object[] { "Updating database for 2017" });
                            }
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2017.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_InsuranceAging.ToString()));
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.PracticeDB,
                                                    ResourceHelper.SQLScriptType.StoredProcs,
                                                    ResourceHelper.SQLPracticeScriptName_StoredSproc.sp_PatientAging.ToString()));
                        }
                        goto case "18.021";

                    case "18.021":
                        {
                            lstScriptNames.Add(new ScriptStruc(
                                                    ResourceHelper.SQLScriptDB.Custom,
                                                    ResourceHelper.SQLScriptType.SQL,
                                                    ResourceHelper.SQLCustomScriptName_SQL.Conversion_2017_HotFix2_BillingValidation.ToString()));
                        }
                        goto default;

                    default:
                        // Update the Strvalues to be the latest needed to stamp database
                        strVersion = "18.021";
                        break;
                }

                // An empty list means there was nothing to run. That includes a stored version
                // already at 18.021 or beyond, which returns false without writing a version.
                if (lstScriptNames.Count == 0 || string.IsNullOrEmpty(lstScriptNames[0].ScriptName))
                {
                    return false;
                }

                DataType.NQRetVal _nq;
                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < lstScriptNames.Count; i++)
                {
                    ScriptStruc script = lstScriptNames[i];

                    // Entries with neither a script name nor inline SQL are skipped.
                    if (string.IsNullOrEmpty(script.ScriptName) && string.IsNullOrEmpty(script.InlineSQL))
                    {
                        continue;
                    }

                    string[] sql = ResourceHelper.GenericGetExecutableSqlTextForScript(script);

                    foreach (string sqlit in sql)
                    {
                        _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                        if (_nq.Type == DataType.NQRetValEnum.FAILED)
                        {
                            // The first failing statement stops the run. Earlier scripts stay
                            // applied and no version is written.
                            ValleRiaReflect.ShowMessageBoxError(string.Format("Error Occured Executing Conversion 2011 Update Script Version {0}", strVersion), _nq.ErrorMsg);
                            return false;
                        }
                    }
                }

                // Writes two version rows, one with two leading spaces before the version and one
                // without.
                string sqlstrupdate = string.Format("INSERT INTO [NDCWelnenix Version] ([Version]) VALUES ('  {0}'); INSERT INTO [NDCWelnenix Version] ([Version]) VALUES ('{0}');", strVersion);

                _nq = db.RunSQLCommandTextExecuteNonQuery(sqlstrupdate);

                return DataType.NQRetValEnum.FAILED != _nq.Type;
            }

            /// <summary>
            /// Runs the 5010 custom script and then the full update list, since an empty version
            /// means LATEST_ALL. A failure in the first part stops before any update script.
            /// </summary>
            public static bool ExecuteConversion_2011_5010_Script(DataType.SQLLoginWithDBCredential credential, object DialogStatusLabelW)
            {
                string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_SQL.Conversion_2011_5010Script.ToString(), ResourceHelper.SQLScriptType.SQL);

                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Conversion 2011 Script", _nq.ErrorMsg);
                        return false;
                    }
                }

                return ExecuteConversion_2011_Update_Script(credential, String.Empty, DialogStatusLabelW);
            }

            /// <summary>
            /// bRes starts true, so the workaround call always runs and its result is returned.
            /// </summary>
            public static bool Perform_WelnenixUser_DB_WorkArroundScripts(DataType.SQLLoginWithDBCredential credential)
            {
                bool bRes = true;

                if (bRes)
                {
                    bRes = ExecuteWelnenix_2011_18_005_WorkArroundScriptFixCall(credential);
                }

                return bRes;
            }

            /// <summary>
            /// Runs the follow-up script only when ExecuteConversion_2011_Update_Script set the
            /// flag earlier in this process. It then returns true without doing anything. The flag
            /// is cleared only after every statement succeeded, so a failure leaves it set for a
            /// later retry.
            /// </summary>
            public static bool ExecuteWelnenix_2011_18_005_WorkArroundScriptFixCall(DataType.SQLLoginWithDBCredential credential)
            {
                if (s_WeMUSTperform_18_005_WorkArround_ScriptCall)
                {
                    string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_SQL.Conversion_2011_18_005_WA.ToString(), ResourceHelper.SQLScriptType.SQL);

                    DB_Default db = DB_Default.Create(credential);
                    db.Timeout_Command = 0;
                    for (int i = 0; i < sql.Length; i++)
                    {
                        string sqlit = sql[i];

                        DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                        if (_nq.Type == DataType.NQRetValEnum.FAILED)
                        {
                            ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Welnenix 2011_18_005 WorkArround Fix Script", _nq.ErrorMsg);
                            return false;
                        }
                    }

                    s_WeMUSTperform_18_005_WorkArround_ScriptCall = false;
                }

                return true;
            }

            /// <summary>
            /// Runs the table creation script and then the trigger script on the same connection
            /// with no command timeout. The first failing statement in either is shown and stops
            /// the method.
            /// </summary>
            public static bool ExecuteWelnenix_2010_DatabaseTableCreation_Script(DataType.SQLLoginWithDBCredential credential)
            {
                string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_Table.welnenix2010_tables_17_006.ToString(), ResourceHelper.SQLScriptType.Tables);

                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Welnenix 2011 Database Creation Script", _nq.ErrorMsg);
                        return false;
                    }
                }

                // Triggers are created after the tables because they attach to those tables.
                sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_Table.welnenix2010_triggers_17_006.ToString(), ResourceHelper.SQLScriptType.Tables);
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Welnenix 2011 Database Creation Script", _nq.ErrorMsg);
                        return false;
                    }
                }


                return true;
            }

            /// <summary>
            /// Runs the view-building script statement by statement with no command timeout. The
            /// first failure is shown and returns false.
            /// </summary>
            public static bool ExecuteWelnenix_2011_BuildViews_Script(DataType.SQLLoginWithDBCredential credential)
            {
                string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.SQLCustomScriptName_Table.welnenix2011_BuildViews_1_0.ToString(), ResourceHelper.SQLScriptType.Tables);

                DB_Default db = DB_Default.Create(credential);
                db.Timeout_Command = 0;
                for (int i = 0; i < sql.Length; i++)
                {
                    string sqlit = sql[i];

                    DataType.NQRetVal _nq = db.RunSQLCommandTextExecuteNonQuery(sqlit);

                    if (_nq.Type == DataType.NQRetValEnum.FAILED)
                    {
                        ValleRiaReflect.ShowMessageBoxError("Error Occured Executing Welnenix 2011 BuildViews Script", _nq.ErrorMsg);
                        return false;
                    }
                }

                return true;
            }

            #region Welnenix Internal Security Admin Sp Extension

            /// <summary>
            /// Creates the Report login and database user when missing, grants CONNECT on the
            /// database and SELECT on every table. Only the CONNECT grant decides the result.
            /// Failed login or user creation and failed table grants are not checked.
            /// </summary>
            private static bool ReportLoginNUserCreate(DataType.SQLLoginWithDBCredential credential, string Password, bool bForcePermissionSet)
            {
                if (!SQLServerSpec.SQLSecurity.SQLServerLoginExists(credential, WELNENIX_REPORT_USER))
                {
                    // Create the user in the SQL Server Security
                    SQLServerSpec.SQLSecurity.SQLServerLoginAdd(credential, WELNENIX_REPORT_USER, Password);
                }

                if (!SQLServerSpec.SQLSecurity.DatabaseUserExists(credential, WELNENIX_REPORT_USER))
                {
                    // Add The User to the database with the necessary permissions
                    SQLServerSpec.SQLSecurity.DatabaseUserAdd(credential, WELNENIX_REPORT_USER, WELNENIX_REPORT_USER);
                }

                // Add the permissions back incase there was none

                // Grant Connect Permission
                DataType.SQLDatabasePermission[] perms = new DataType.SQLDatabasePermission[1] { DataType.SQLDatabasePermission.CONNECT };
                // CONNECT is granted on every call, even when the user already existed.
                if (!SQLServerSpec.SQLSecurity.DatabaseUserPermissions(credential, WELNENIX_REPORT_USER, perms, DataType.SQLPermissionAction.GRANT))
                {
                    return false;
                }

                // Grant SELECT on all Tables
                DataType.SQLTablePermission[] tableperms = new DataType.SQLTablePermission[1] { DataType.SQLTablePermission.SELECT };
                string[] tables = SQLServerSpec.SQLTable.Tables(credential);
                if (tables != null)
                {
                    foreach (string tablename in tables)
                    {
                        // Each table is granted separately, and failures here do not change the
                        // result.
                        SQLServerSpec.SQLTable.TableUserPermissions(credential, WELNENIX_REPORT_USER, tablename, tableperms, DataType.SQLPermissionAction.GRANT);
                    }
                }

                return true;
            }
            private static bool ReportUserExists(DataType.SQLLoginWithDBCredential credential)
            {
                return SQLServerSpec.SQLSecurity.DatabaseUserExists(credential, WELNENIX_REPORT_USER);
            }
            private static bool ReportLoginExists(DataType.SQLLoginCredential credential)
            {
                return SQLServerSpec.SQLSecurity.SQLServerLoginExists(credential, WELNENIX_REPORT_USER);
            }
            /// <summary>
            /// Sets up the Admin login with seven fixed server roles, a user in master with three
            /// roles and all permissions, and a user in the target database with the same three
            /// roles. It then grants all database permissions and all table permissions. Only the
            /// database-wide grant decides the result.
            /// </summary>
            private static bool AdminLoginNUserCreate(DataType.SQLLoginWithDBCredential credential, string Password, bool bForcePermissionSet)
            {
                // When forced, the server roles and master setup run again even for an existing
                // login.
                if (bForcePermissionSet || !SQLServerSpec.SQLSecurity.SQLServerLoginExists(credential, WELNENIX_ADMIN_USER))
                {
                    if (!SQLServerSpec.SQLSecurity.SQLServerLoginExists(credential, WELNENIX_ADMIN_USER))
                    {
                        // Create the user in the SQL Server Security
                        SQLServerSpec.SQLSecurity.SQLServerLoginAdd(credential, WELNENIX_ADMIN_USER, Password);
                    }

                    // sysadmin is not among the roles added. Each call's result is ignored.
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.bulkadmin);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.dbcreator);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.diskadmin);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.processadmin);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.securityadmin);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.serveradmin);
                    SQLServerSpec.SQLSecurity.SQLServerLoginRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerRole.setupadmin);

                    // We have No Choice but to Modify the Master Database to This User
                    SQLServerSpec.SQLSecurity.DatabaseUserAdd(credential.WithDatabaseName(DataType.SQLMasterDBName), WELNENIX_ADMIN_USER, WELNENIX_ADMIN_USER);

                    // These master roles and grants follow the master user created just above,
                    // which is why it is added first.
                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential.WithDatabaseName(DataType.SQLMasterDBName), WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_accessadmin);
                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential.WithDatabaseName(DataType.SQLMasterDBName), WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_backupoperator);
                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential.WithDatabaseName(DataType.SQLMasterDBName), WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_securityadmin);
                    // DatabaseUserPermissions detects master through the credential's database and
                    // passes that to the statement builder.
                    SQLServerSpec.SQLSecurity.DatabaseUserPermissionsAll(credential.WithDatabaseName(DataType.SQLMasterDBName), WELNENIX_ADMIN_USER, DataType.SQLPermissionAction.GRANT);
                }

                //--------

                if (bForcePermissionSet || !SQLServerSpec.SQLSecurity.DatabaseUserExists(credential, WELNENIX_ADMIN_USER))
                {
                    // Inside the forced block, the user is still created only when missing.
                    if (!SQLServerSpec.SQLSecurity.DatabaseUserExists(credential, WELNENIX_ADMIN_USER))
                    {
                        // Add The User to the database with the necessary permissions
                        SQLServerSpec.SQLSecurity.DatabaseUserAdd(credential, WELNENIX_ADMIN_USER, WELNENIX_ADMIN_USER);
                    }

                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_accessadmin);
                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_backupoperator);
                    SQLServerSpec.SQLSecurity.DatabaseUserRoleAdd(credential, WELNENIX_ADMIN_USER, DataType.SQLServerUserRole.db_securityadmin);
                }

                // Add the permissions back incase there was none

                // Grant All Access Permissions - Modification at Database or Table does not matter as Sql Server will
                // take into consideration to grant at a higher, database, level once statement is issued
                if (!SQLServerSpec.SQLSecurity.DatabaseUserPermissionsAll(credential, WELNENIX_ADMIN_USER, DataType.SQLPermissionAction.GRANT))
                {
                    // A failed database-wide grant ends the setup and returns false. The table
                    // grants below are skipped.
                    return false;
                }

                // Grant All Permissions on all Tables
                string[] tables = SQLServerSpec.SQLTable.Tables(credential);
                if (tables != null)
                {
                    foreach (string tablename in tables)
                    {
                        // Table grants run one by one, and their failures are ignored.
                        SQLServerSpec.SQLTable.TableUserPermissionsAll(credential, WELNENIX_ADMIN_USER, tablename, DataType.SQLPermissionAction.GRANT);
                    }
                }

                return true;
            }
            private static bool AdminUserExists(DataType.SQLLoginWithDBCredential credential)
            {
                return SQLServerSpec.SQLSecurity.DatabaseUserExists(credential, WELNENIX_ADMIN_USER);
            }
            private static bool AdminLoginExists(DataType.SQLLoginCredential credential)
            {
                return SQLServerSpec.SQLSecurity.SQLServerLoginExists(credential, WELNENIX_ADMIN_USER);
            }
            #endregion //Welnenix Internal Security Admin Sp Extension

            /// <summary>
            /// Creates the SQLScriptVersioning table from its custom script when sys.tables has no
            /// table of that name. The first failing statement returns false.
            /// </summary>
            private static bool SQLScriptVersioningTableEnsureExistence(DataType.SQLLoginWithDBCredential credential)
            {
                // Check the Table Version Status To Make Sure The Table Exists
                if (!SQLServerSpec.SQLTable.TableExists(credential, ResourceHelper.SQLCustomScriptName_Table.SQLScriptVersioning.ToString()))
                {
                    string[] sql = ResourceHelper.GetExecutableSqlTextForCustomScript(ResourceHelper.ScriptNameFromCustomScript(ResourceHelper.SQLCustomScriptName_Table.SQLScriptVersioning), ResourceHelper.SQLScriptType.Tables);

                    DB_Default db = DB_Default.Create(credential);
                    foreach (string sqlit in sql)
                    {
                        if (DataType.NQRetValEnum.FAILED == db.RunSQLCommandTextExecuteNonQuery(sqlit).Type)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            private static bool SQLScriptVersioningTableInsertUpdateValue(DataType.SQLLoginWithDBCredential credential, string ScriptName, string VersionString)
            {
                // Rejects names that still carry a comment, and version strings shorter than 8 or
                // longer than 10 characters. A 7-character string returns false without touching
                // the table.
                if (string.IsNullOrEmpty(ScriptName) || ResourceHelper.DoesScriptNameContainAComment(ScriptName) || string.IsNullOrEmpty(VersionString) || VersionString.Length < 8 || VersionString.Length > 10)
                {
                    return false;
                }

                // Check the Table Version Status To Make Sure The Table Exists
                if (!SQLScriptVersioningTableEnsureExistence(credential))
                {
                    return false;
                }

                // Check to see if the script name already exists, if it doesn't then insert else update
                DB_Default db = DB_Default.Create(credential);

                string sqlit = "SELECT [Script Name] FROM [dbo].[SQLScriptVersioning] WHERE [Script Name] = @scriptname";
                // FAILED stops the update, VALUE_NOTFETCHED means no row yet and leads to an
                // insert, and a fetched row leads to an update.
                DataType.ESRetVal _esfn = db.RunSQLCommandTextExecuteScalar(sqlit, "scriptname", ScriptName);
                if (_esfn.Type == DataType.ESRetValEnum.FAILED)
                {
                    return false;
                }
                else if (_esfn.Type == DataType.ESRetValEnum.VALUE_NOTFETCHED) //We need to insert a new record rather than update
                {
                    sqlit = "INSERT INTO [dbo].[SQLScriptVersioning] ([Script Name],[Script Version]) VALUES (@scriptname,@scriptversion)";
                    SqlParameter[] param = new SqlParameter[2] {
                        new SqlParameter("@scriptname", ScriptName),
                        new SqlParameter("@scriptversion", VersionString)
                    };
                    return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sqlit, param).Type;
                }
                else // Do an Update
                {
                    sqlit = "UPDATE [dbo].[SQLScriptVersioning] SET [Script Version]=@scriptversion WHERE [Script Name]=@scriptname";
                    SqlParameter[] param = new SqlParameter[2] {
                        new SqlParameter("@scriptname", ScriptName),
                        new SqlParameter("@scriptversion", VersionString)
                    };
                    return DataType.NQRetValEnum.FAILED != db.RunSQLCommandTextExecuteNonQuery(sqlit, param).Type;
                }

            }

            /// <summary>
            /// Returns the stored version text for a script. An empty string covers an invalid
            /// name, a table that could not be created, a failed query and a missing row, and
            /// callers treat all of them as no recorded version.
            /// </summary>
            private static string SQLScriptVersioningTableRetrieveValue(DataType.SQLLoginWithDBCredential credential, string ScriptName)
            {
                if (string.IsNullOrEmpty(ScriptName) || ResourceHelper.DoesScriptNameContainAComment(ScriptName))
                {
                    return string.Empty;
                }

                // Check the Table Version Status To Make Sure The Table Exists
                if (!SQLScriptVersioningTableEnsureExistence(credential))
                {
                    return string.Empty;
                }

                DB_Default db = DB_Default.Create(credential);

                string sqlit = "SELECT [Script Version] FROM [dbo].[SQLScriptVersioning] WHERE [Script Name] = @scriptname";
                DataType.ESRetVal _esfn = db.RunSQLCommandTextExecuteScalar(sqlit, "scriptname", ScriptName);
                if (_esfn.Type == DataType.ESRetValEnum.FAILED)
                {
                    return string.Empty;
                }
                else if (_esfn.Type == DataType.ESRetValEnum.VALUE_NOTFETCHED)
                {
                    return string.Empty;
                }

                return _esfn.Value;
            }
        }
    }
}

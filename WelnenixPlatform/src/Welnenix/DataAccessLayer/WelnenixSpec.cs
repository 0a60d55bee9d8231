/*
 * Runs the application's own queries against the shared and user databases: reading the practice
 * list, checking that a database holds the version table, and tracking logins through the Logged
 * In User and Login History tables. Each user function requires DALSettings.IsUserDatabaseSet
 * before it queries, and most filter by DB.dbUser.Credential.Database, so a user database must be
 * selected before they return anything but their defaults. Missing or unusable data comes back as
 * an empty string, 0, false, true or DateTime.MinValue, depending on the function. Elapsed-time
 * checks measure against the SQL server's clock from SQLServerSpec, not the local clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welnenix.Platform;
using System.Data.SqlClient;
using System.Data;
using System.Net;

namespace Welnenix.DataAccessLayer
{
    // all SQL statements should co-relate with these resources & constems
    public static class WelnenixSpec
    {
        #region Constants
        /// <summary>
        /// These table names contain spaces, so they must be bracketed wherever they are formatted
        /// into SQL, as GetPracticeList does.
        /// </summary>
        public static class TABLE_NAME
        {
            public const string PRACTICE_LIST = "Practice List";
            public const string WELNENIX_USER = "CalvaRo User";
            public const string WELNENIX_VERSION = "CalvaRo Version";
        }
        #endregion Constants

        #region Practice Functions
        public static DataSet GetPracticeList()
        {
            // Rows come back with the most recently opened practice first.
            string SQLText = string.Format("SELECT [Practice Name], [Last Opened Date], [Database Name] FROM [dbo].[{0}] ORDER BY [Last Opened Date] DESC", TABLE_NAME.PRACTICE_LIST);
            // The DataSet is returned straight from the wrapper, so it is null when the wrapper
            // keeps its default FAILED state.
            return DB.dbShared.RunSQLTextFillDataSet(SQLText).Value;
        }

        public static string GetPracticeNameFromPracticeList(string DatabaseName)
        {
            if (!string.IsNullOrEmpty(DatabaseName))
            {
                foreach (DataRow practice in GetPracticeList().Tables[0].Rows)
                {
                    // The database name match ignores case, and the first matching row with a
                    // non-empty practice name wins; there is no match when DatabaseName is empty.
                    if (practice["Database Name"].ToString().ToUpper() == DatabaseName.ToUpper() && !string.IsNullOrEmpty(practice["Practice Name"].ToString()))
                        return practice["Practice Name"].ToString();
                }
            }
            return string.Empty;
        }

        public static bool IsValidPracticeDBQuickCheck(string DatabaseName)
        {
            // Uses DALSettings.DefaultCredential to reach the server.
            return IsValidPracticeDBQuickCheck(DALSettings.DefaultCredential, DatabaseName);
        }

        public static bool IsValidPracticeDBQuickCheck(DataType.SQLLoginCredential credentials, string DatabaseName)
        {
            // A name that fails validation is rejected before any call to the server.
            if (!DataTypeValidation.IsValidDatabaseName(DatabaseName))
                return false;

            // check table 'CalvaRo Version'
            if (SQLServerSpec.SQLGeneral.SQLServerVersion(credentials) == DataType.SQLServerVersion.SQL_SERVER_2000)
            {
                // Servers that report SQL_SERVER_2000 take a separate existence check; both paths
                // target the named database by passing a copy of the credential made with
                // WithDatabaseName.
                if (!SQLServerSpec.SQLTable.TableExistsSQL2000(credentials.WithDatabaseName(DatabaseName), TABLE_NAME.WELNENIX_VERSION))
                    return false;
            }
            else
            {
                if (!SQLServerSpec.SQLTable.TableExists(credentials.WithDatabaseName(DatabaseName), TABLE_NAME.WELNENIX_VERSION))
                    return false;
            }
            return true;
        }
        #endregion Practice Functions

        #region User Functions

        public static string GetLastLocalLoginForCurrentPractice()
        {
            if (DALSettings.IsUserDatabaseSet)
            {
                string strComputer = Dns.GetHostName();
                if (!string.IsNullOrEmpty(strComputer))
                {
                    // Picks the newest login recorded for this machine's host name, which is
                    // passed as a parameter rather than written into the SQL text.
                    string SQLText = "SELECT Top 1 [User Code] From [Login History] Where [Machine] = @computerName ORDER BY [Login Date] DESC";
                    DataType.ESRetVal retVal = DB.dbUser.RunSQLCommandTextExecuteScalar(SQLText, "computerName", strComputer);
                    // An empty or missing scalar fails IsValidValue and falls through to the
                    // empty-string result.
                    if (retVal.IsValidValue)
                        return retVal.Value;
                }
            }
            return string.Empty;
        }

        public static int NumberOfUsersCurrentlyLoggedIntoPractice()
        {
            if (DALSettings.IsUserDatabaseSet)
            {
                string strComputer = Dns.GetHostName();
                if (!string.IsNullOrEmpty(strComputer))
                {
                    // The count is limited to the current user database and parsed as an int; a
                    // failed fetch or parse gives 0, as does an empty host name.
                    string SQLText = "SELECT Count ([User Code]) From [Logged In User] Where [Database Name] = @dbName";
                    DataType.ESRetVal retVal = DB.dbShared.RunSQLCommandTextExecuteScalar(SQLText, "dbName", DB.dbUser.Credential.Database);
                    int nRetVal = 0;
                    if (retVal.IsValidValue && int.TryParse(retVal.Value, out nRetVal))
                    {
                        return nRetVal;
                    }
                }
            }
            return 0;
        }

        public static bool UserLogInExists(string strUserCode)
        {
            // Relies on GetLoginTimeForLoggedInUserIfExists returning DateTime.MinValue when no
            // usable login time is found.
            return GetLoginTimeForLoggedInUserIfExists(strUserCode) != DateTime.MinValue;
        }

        public static string GetMachineForLoggedInUser(string strUserCode)
        {
            if (DALSettings.IsUserDatabaseSet && !string.IsNullOrEmpty(strUserCode))
            {
                string SQLText = "SELECT [Machine] From [Logged In User] Where [Database Name] = @dbName AND [User Code] = @userCode";
                // The scalar call returns the Machine value for the row matching both the current
                // user database and the user code.
                DataType.ESRetVal retVal = DB.dbShared.RunSQLCommandTextExecuteScalar(SQLText, "dbName", DB.dbUser.Credential.Database, "userCode", strUserCode);
                if (retVal.IsValidValue)
                {
                    return retVal.Value;
                }
            }
            return string.Empty;

        }

        public static bool CanUserLogIntoPracticeAutoLogoutTimePassed(string strUserCode, int AutoLogoutTimeInMinutes)
        {
            DateTime dtDBTimeStamp = GetLoginTimeForLoggedInUserIfExists(strUserCode);

            // When no login time is found, including when no user database is set, the user may
            // log in.
            if (dtDBTimeStamp == DateTime.MinValue)
            {
                return true; // can log in since no previous log in entry found for user
            }

            DateTime dtServerTime = SQLServerSpec.SQLGeneral.SQLServerGetServerTime(DALSettings.DefaultCredential);
            // A stored login time later than the server clock shows an error box and blocks the
            // login.
            if (dtServerTime < dtDBTimeStamp)
            {
                ValleRiaReflect.ShowMessageBoxError(string.Format("Logged In User {0} Error", strUserCode),
                    string.Format("The Log in time for the User {0} is in the Future. This is an invalid state. User won't be able to Log In", strUserCode));
                return false;
            }

            // The check is strict: logged in at 10:00 with a 30-minute limit, the result is false
            // at 10:30 and true at 10:31.
            return (dtServerTime - dtDBTimeStamp).TotalMinutes > AutoLogoutTimeInMinutes;
        }

        public static int GetNumberOfConsecutiveUnsuccessfulLoginsForPracticeUser(string strUserCode, int nMaxLoginCount)
        {
            if (DALSettings.IsUserDatabaseSet && !string.IsNullOrEmpty(strUserCode))
            {
                // A negative limit is clamped to 0, so the query still fetches 5 rows.
                if (nMaxLoginCount < 0)
                    nMaxLoginCount = 0;

                // Fetches the nMaxLoginCount + 5 newest attempts, for example TOP 8 when the limit
                // is 3; only the computed number is built into the text, and the user code stays a
                // parameter.
                string SQLText = "SELECT TOP " + (nMaxLoginCount + 5).ToString() + " [Unique ID], [User Code], [Login Date], [Success] FROM [Login History] WITH (NOLOCK) WHERE ([User Code] = @userCode) ORDER BY [User Code], [Login Date] DESC, [Unique ID]";
                DataType.DSRetVal retVal = DB.dbUser.RunSQLTextFillDataSet(SQLText, "userCode", strUserCode);
                int nRetVal = 0;
                if (retVal.IsValidValue)
                {
                    foreach (DataRow loginEntry in retVal.GetRows)
                    {
                        int nSuccess = 0;
                        if (int.TryParse(loginEntry["Success"].ToString(), out nSuccess))
                        {
                            // Counting stops at the first successful attempt, so Success values 0,
                            // 0, 1, 0 give 2; rows whose Success does not parse as an int are
                            // skipped without counting or stopping.
                            if (nSuccess > 0)
                            {
                                break;
                            }
                            nRetVal++;
                        }
                    }
                }
                // The result can be no larger than the number of rows fetched.
                return nRetVal;
            }
            return 0;
        }

        public static bool HasSystemTimeoutBeenReachedForPracticeUser(string strUserCode, int nSystemTimeoutInMinutes)
        {
            if (DALSettings.IsUserDatabaseSet && !string.IsNullOrEmpty(strUserCode))
            {
                // Only the single newest attempt for the user is read.
                string SQLText = "SELECT TOP 1 [Unique ID], [User Code], [Login Date], [Success] FROM [dbo].[Login History] WITH (NOLOCK) WHERE ([dbo].[Login History].[User Code] = @userCode) ORDER BY [User Code], [Login Date] DESC, [Unique ID]";
                DataType.DSRetVal retVal = DB.dbUser.RunSQLTextFillDataSet(SQLText, "userCode", strUserCode);
                if (retVal.IsValidValue)
                {
                    foreach (DataRow loginEntry in retVal.GetRows)
                    {
                        int nSuccess = 0;
                        if (int.TryParse(loginEntry["Success"].ToString(), out nSuccess))
                        {
                            // Only a failed newest attempt is timed: with a 15-minute timeout, a
                            // failure 10 minutes ago gives false and one 20 minutes ago gives
                            // true.
                            if (nSuccess <= 0)
                            {
                                DateTime dtServerTime = SQLServerSpec.SQLGeneral.SQLServerGetServerTime(DALSettings.DefaultCredential);
                                DateTime dtLogInTime = DateTime.MinValue;
                                if (DateTime.TryParse(loginEntry["Login Date"].ToString(), out dtLogInTime))
                                {
                                    TimeSpan tsElapsed = dtServerTime - dtLogInTime;
                                    return tsElapsed.TotalMinutes >= nSystemTimeoutInMinutes;

                                }
                            }
                        }
                    }
                }
            }
            // Reached when the newest attempt succeeded, when no rows or no parsable values came
            // back, or when no user database is set.
            return true;
        }

        public static bool DeleteLoggedInUserIfExists(string strUserCode)
        {
            if (DALSettings.IsUserDatabaseSet && !string.IsNullOrEmpty(strUserCode))
            {
                string SQLText = "DELETE From [Logged In User] Where [Database Name] = @dbName AND [User Code] = @userCode";
                DataType.NQRetVal retVal = DB.dbShared.RunSQLCommandTextExecuteNonQuery(SQLText, "dbName", DB.dbUser.Credential.Database, "userCode", strUserCode);
                // IsValidValue accepts any count, including 0, so the result is true even when no
                // row matched and false only when the wrapper keeps its int.MinValue value.
                return retVal.IsValidValue;
            }
            return false;
        }

        public static string GetUsersWhereAutoLogoutTimePassed(int AutoLogoutTimeInMinutes)
        {
            if (DALSettings.IsUserDatabaseSet)
            {
                string SQLText = "SELECT [User Code],[Login Time] From [Logged In User] Where [Database Name] = @dbName";
                DataType.DSRetVal retVal = DB.dbShared.RunSQLTextFillDataSet(SQLText, "dbName", DB.dbUser.Credential.Database);
                // The server time is read once and used for every row.
                DateTime dtServerTime = SQLServerSpec.SQLGeneral.SQLServerGetServerTime(DALSettings.DefaultCredential);
                List<string> sUserCodes = new List<string>();
                if (retVal.IsValidValue)
                {
                    foreach (DataRow row in retVal.GetRows)
                    {
                        DateTime dtDBTimeStamp = DateTime.MinValue;
                        if (DateTime.TryParse(row["Login Time"].ToString(), out dtDBTimeStamp))
                        {
                            // Rows with a login time later than the server clock are skipped.
                            if (dtServerTime >= dtDBTimeStamp)
                            {
                                if ((dtServerTime - dtDBTimeStamp).TotalMinutes > AutoLogoutTimeInMinutes)
                                {
                                    sUserCodes.Add(row["User Code"].ToString());
                                }
                            }
                        }
                    }
                }
                if (sUserCodes.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string s in sUserCodes)
                    {
                        sb.Append(s);
                        sb.Append(";");
                    }
                    // Drops the trailing separator, so codes A and B come back as "A;B".
                    sb = sb.Remove(sb.Length - 1, 1);
                    return sb.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// DateTime.MinValue is the "no login" sentinel that UserLogInExists and
        /// CanUserLogIntoPracticeAutoLogoutTimePassed test for.
        /// </summary>
        private static DateTime GetLoginTimeForLoggedInUserIfExists(string strUserCode)
        {
            if (DALSettings.IsUserDatabaseSet && !string.IsNullOrEmpty(strUserCode))
            {
                string SQLText = "SELECT [Login Time] From [Logged In User] Where [Database Name] = @dbName AND [User Code] = @userCode";
                DataType.ESRetVal retVal = DB.dbShared.RunSQLCommandTextExecuteScalar(SQLText
                    , "dbName", DB.dbUser.Credential.Database, "userCode", strUserCode);
                DateTime dt = DateTime.MinValue;
                if (retVal.IsValidValue && DateTime.TryParse(retVal.Value, out dt))
                {
                    return dt;
                }
            }
            return DateTime.MinValue;
        }
        #endregion User Functions

        #region DB Functions

        public static bool ReindexSharedDBTables()
        {
            // The table list comes from the names of the shared-database table scripts; a null
            // list returns false.
            string[] sTables = ResourceHelper.GetSQLScriptNames(ResourceHelper.SQLScriptDB.SharedDB, ResourceHelper.SQLScriptType.Tables);
            if (sTables == null)
                return false;
            bool bRetVal = false;
            foreach (string script in sTables)
            {
                string sTableName = ResourceHelper.GetTableNameFromScriptName(script);
                // The result is overwritten on each pass, so the value returned is the one for the
                // last script name, and an empty list returns false.
                bRetVal = SQLServerSpec.SQLTable.TableReindex(DB.dbShared.Credential, sTableName);
            }
            return bRetVal;
        }
        #endregion
    }
}

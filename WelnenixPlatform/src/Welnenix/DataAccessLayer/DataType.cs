/*
 * Holds the shared SQL Server types for the data access layer: login credentials with and without
 * a database, result wrappers for non-query, scalar and data-set calls, and enums for default
 * databases, permissions, roles and versions. A credential keeps its server text as given and
 * works out server and instance on each read by splitting on a single backslash, checked through
 * DataTypeValidation. The Build functions turn permission enums into GRANT, REVOKE or DENY
 * statement text. Each result wrapper starts in a FAILED state with a sentinel value, and its
 * IsValidValue property lets callers tell a usable result from that default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnenix.Platform;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Data.SqlClient;
using System.Data;

namespace Welnenix.DataAccessLayer
{
    // all DataType & supporting functions should live in this class
    public static class DataType
    {
        // ConvertCredentialToSMOServer can return null if the credential is invalid
        internal static Server ConvertCredentialToSMOServer(DataType.SQLLoginCredential _credential)
        {
            // An SMO Server is built only when the server text is in either accepted form and both
            // user name and password pass validation; otherwise callers get null and must check
            // for it before use.
            if (_credential.IsValidServerOrServerNInstanceName && _credential.IsValidUserCredential)
            {
                ServerConnection connection = new ServerConnection(_credential.ServerOrServerNInstance, _credential.User, _credential.Password);
                return new Server(connection);
            }
            return null;
        }

        #region Generic SQL Server Name Splitter
        /// <summary>
        /// Accepts only the two-part "server\instance" form, for example "box\inst1" gives "box"
        /// and "inst1". On failure both outputs stay empty and false is returned.
        /// </summary>
        public static bool SplitServerNInstance(string strServerNInstanceName, out string strServer, out string strInstance)
        {
            strServer = string.Empty;
            strInstance = string.Empty;

            if (DataTypeValidation.IsValidServerNInstanceName(strServerNInstanceName))
            {
                string[] splitStr = strServerNInstanceName.Split(new char[] { '\\' });
                // Validation has already required exactly one backslash, so this split yields two
                // parts whenever that check passed.
                if (splitStr.Length == 2)
                {
                    strServer = splitStr[0];
                    strInstance = splitStr[1];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts either form and returns an empty instance for a plain server name, so "box"
        /// gives ("box", "") and "box\inst1" gives ("box", "inst1"). Text such as "box\bad name"
        /// fails both checks, because a backslash is not a legal server-name character.
        /// </summary>
        public static bool SplitServerOrServerNInstance(string strServerOrServerNInstanceName, out string strServer, out string strInstance)
        {
            strServer = string.Empty;
            strInstance = string.Empty;

            // The two-part form is checked first, so a backslash never reaches the plain-name
            // branch as part of a server name.
            if (DataTypeValidation.IsValidServerNInstanceName(strServerOrServerNInstanceName))
            {
                return SplitServerNInstance(strServerOrServerNInstanceName, out strServer, out strInstance);
            }

            // check whether strServerOrServerNInstanceName is XXX or YYY\ZZZ form
            if (DataTypeValidation.IsValidServerName(strServerOrServerNInstanceName))
            {
                // strInstance keeps the empty value set above, which is how Server and Instance
                // tell a plain name from a named instance.
                strServer = strServerOrServerNInstanceName;
                return true;
            }

            return false;
        }
        #endregion Generic SQL Server Name Splitter

        #region SQL Credentials
        // nice to encapsulate this and provide validation in nice helper functions
        public class SQLLoginCredential : IComparable
        {
            /// <summary>
            /// Holds the password exactly as passed in; the validation properties and every derived
            /// credential read this field, so they never see the encrypted form that Password can
            /// return.
            /// </summary>
            internal string _Password;

            public string ServerOrServerNInstance { get; private set; }
            public string User { get; private set; }
            /// <summary>
            /// The result depends on SecureDAL.IsInternal at the time of each read: internal
            /// callers get _Password, other callers get the output of Encryption.EncryptText.
            /// </summary>
            public string Password
            {
                get
                {
                    // if internal return the internal _password
                    if (SecureDAL.IsInternal)
                        return _Password;
                    // if external return encrypted password
                    return Encryption.EncryptText(_Password);
                }
            }

            /// <summary>
            /// Worked out again on each read from ServerOrServerNInstance; it is empty when the
            /// text is in neither accepted form.
            /// </summary>
            public string Server
            {
                get
                {
                    string strServer;
                    string strInstance;
                    if (DataType.SplitServerOrServerNInstance(ServerOrServerNInstance, out strServer, out strInstance))
                    {
                        return strServer;
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Empty both for a plain server name and for text that fails to split, so an empty
            /// result alone does not show whether the server text is valid.
            /// </summary>
            public string Instance
            {
                get
                {
                    string strServer;
                    string strInstance;
                    if (DataType.SplitServerOrServerNInstance(ServerOrServerNInstance, out strServer, out strInstance))
                    {
                        return strInstance;
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Stores the values without validation; the IsValid properties are checked later by
            /// callers such as ConvertCredentialToSMOServer.
            /// </summary>
            public SQLLoginCredential(string strServerOrServerNInstance, string strUser, string strPassword)
            {
                ServerOrServerNInstance = strServerOrServerNInstance;
                User = strUser;
                _Password = strPassword;
            }

            // If strInstance is empty it defaults to the default 'MSSSQLSERVER' instance
            public SQLLoginCredential(string strServer, string strInstance, string strUser, string strPassword)
            {
                // Joins with a single backslash, so ("box", "inst1") gives "box\inst1", while a
                // null or empty instance leaves just "box".
                if (!string.IsNullOrEmpty(strInstance))
                    ServerOrServerNInstance = strServer + "\\" + strInstance;
                else
                    ServerOrServerNInstance = strServer;
                User = strUser;
                _Password = strPassword;
            }

            /// <summary>
            /// The new credential copies the plain _Password through the SQLLoginWithDBCredential
            /// constructor, not the Password getter.
            /// </summary>
            public SQLLoginWithDBCredential WithDatabaseName(string DatabaseName)
            {
                return new SQLLoginWithDBCredential(this, DatabaseName);
            }

            /// <summary>
            /// Keeps the current Instance: a credential for "box\inst1" moved to "newbox" becomes
            /// "newbox\inst1". If the current server text does not split, Instance is empty and the
            /// result is the plain new name.
            /// </summary>
            public SQLLoginCredential WithServerName(string ServerName)
            {
                // Passes _Password, so the new credential always holds the plain text.
                return new SQLLoginCredential(ServerName, Instance, User, _Password);
            }

            /// <summary>
            /// These validation properties are evaluated on every read and hold no cached state, so
            /// they always reflect the current property values.
            /// </summary>
            public bool IsValidUserName
            {
                get { return DataTypeValidation.IsValidUserName(User); }
            }
            public bool IsValidPassword
            {
                get { return DataTypeValidation.IsValidPassword(_Password); }
            }
            public bool IsValidUserCredential
            {
                get
                {
                    return DataTypeValidation.IsValidUserCredential(User, _Password);
                }
            }
            /// <summary>
            /// True only for the two-part "server\instance" form, whereas
            /// IsValidServerOrServerNInstanceName below also accepts a plain server name.
            /// </summary>
            public bool IsValidServerNInstanceName
            {
                get
                {
                    return DataTypeValidation.IsValidServerNInstanceName(ServerOrServerNInstance);
                }
            }
            public bool IsValidServerOrServerNInstanceName
            {
                get
                {
                    return DataTypeValidation.IsValidServerOrServerNInstanceName(ServerOrServerNInstance);
                }
            }

            // Compare the paramters based on the pecking order from clase members
            public int CompareTo(object obj)
            {
                // Orders by user name ignoring case, then password, then server text ignoring
                // case; "sa" and "SA" compare equal on the first key, so the password decides. A
                // null argument or one of another type fails the "as" cast and throws
                // ArgumentException.
                SQLLoginCredential loginCredential = obj as SQLLoginCredential;
                if (loginCredential != null)
                {
                    int nCompareTo = this.User.ToUpper().CompareTo(loginCredential.User.ToUpper());
                    if (nCompareTo == 0)
                    {
                        nCompareTo = this.Password.CompareTo(loginCredential.Password);
                    }
                    if (nCompareTo == 0)
                    {
                        nCompareTo = this.ServerOrServerNInstance.ToUpper().CompareTo(loginCredential.ServerOrServerNInstance.ToUpper());
                    }
                    return nCompareTo;
                }
                else
                {
                    throw new ArgumentException("Object is not a SQLLoginCredential");
                }
            }
        }

        // nice to encapsulate this and provide validation in nice helper functions
        public class SQLLoginWithDBCredential : SQLLoginCredential, IComparable
        {
            /// <summary>
            /// Set only through the constructors and never checked there; IsValidDatabaseName
            /// reports whether it passes validation.
            /// </summary>
            public string Database { get; private set; }

            /// <summary>
            /// Takes _Password from the source credential, so the plain password is carried over
            /// even when the caller's Password getter would return encrypted text.
            /// </summary>
            public SQLLoginWithDBCredential(SQLLoginCredential credential, string strDatabase) :
                base(credential.ServerOrServerNInstance, credential.User, credential._Password)
            {
                Database = strDatabase;
            }

            public SQLLoginWithDBCredential(string strServerOrServerNInstance, string strDatabase, string strUser, string strPassword)
                : base(strServerOrServerNInstance, strUser, strPassword)
            {
                Database = strDatabase;
            }

            /// <summary>
            /// Returns a new base credential that keeps the same plain password; the comparison
            /// below uses it to run the base ordering.
            /// </summary>
            public SQLLoginCredential OmitDatabaseName()
            {
                return new SQLLoginCredential(ServerOrServerNInstance, User, _Password);
            }

            public bool IsValidDatabaseName
            {
                get { return DataTypeValidation.IsValidDatabaseName(Database); }
            }
            public bool IsValidServerNInstanceNameAndDatabase
            {
                get { return IsValidServerNInstanceName && IsValidDatabaseName; }
            }
            public bool IsValidServerOrServerNInstanceNameAndDatabase
            {
                get { return IsValidServerOrServerNInstanceName && IsValidDatabaseName; }
            }

            // Compare the paramters based on the pecking order from clase members
            int IComparable.CompareTo(object obj)
            {
                // Being an explicit interface implementation, this runs only through an
                // IComparable reference, such as a default comparer during a sort; a direct
                // CompareTo call on a SQLLoginWithDBCredential variable binds to the public base
                // method and ignores Database.
                SQLLoginWithDBCredential loginCredential = obj as SQLLoginWithDBCredential;
                if (loginCredential != null)
                {
                    // The base fields decide first, and the database name, compared without regard
                    // to case, breaks ties only between credentials that are otherwise equal.
                    int nCompareTo = this.OmitDatabaseName().CompareTo(loginCredential.OmitDatabaseName());
                    if (nCompareTo == 0)
                    {
                        nCompareTo = this.Database.ToUpper().CompareTo(loginCredential.Database.ToUpper());
                    }
                    return nCompareTo;
                }
                else
                {
                    throw new ArgumentException("Object is not a SQLLoginWithDBCredential");
                }
            }
        }
        #endregion SQL Credentials

        #region SQL Return Type

        public enum NQRetValEnum
        {
            NO_ROWS_AFFECTED,
            ONE_ROW_AFFECTED,
            MULTIPLE_ROWS_AFFECTED,
            FAILED
        }

        /// <summary>
        /// Carries the affected-row count of a non-query call alongside the SQL error details
        /// inherited from SQLErrorRetVal.
        /// </summary>
        public class NQRetVal : SQLErrorRetVal
        {
            public NQRetValEnum Type { get; set; }
            public int Value { get; set; }

            public NQRetVal()
            {
                Type = DataType.NQRetValEnum.FAILED;
                // int.MinValue is the "no value" sentinel tested by IsValidValue.
                Value = int.MinValue;
            }

            public NQRetVal(NQRetValEnum Type, int Value, int nError, string ErrorMsg, SqlErrorCollection Errors) : base(nError, ErrorMsg, Errors)
            {
                this.Type = Type;
                this.Value = Value;
            }

            public bool IsValidValue
            {
                get
                {
                    // Any real count passes, including 0, so a statement that affected no rows
                    // still reports a valid value.
                    return Value > int.MinValue;
                }
            }
        }

        public enum ESRetValEnum
        {
            VALUE_FETCHED,
            VALUE_NOTFETCHED,
            FAILED
        }

        /// <summary>
        /// Carries a scalar result as text; the default instance holds an empty string as its "no
        /// value" marker.
        /// </summary>
        public class ESRetVal : SQLErrorRetVal
        {
            public ESRetValEnum Type { get; set; }
            public string Value { get; set; }

            public ESRetVal()
            {
                Type = DataType.ESRetValEnum.FAILED;
                Value = string.Empty;
            }

            public ESRetVal(ESRetValEnum Type, string Value, int nError, string ErrorMsg, SqlErrorCollection Errors) : base(nError, ErrorMsg, Errors)
            {
                this.Type = Type;
                this.Value = Value;
            }

            public bool IsValidValue
            {
                get
                {
                    // A fetched empty string cannot be told apart from the default here, because
                    // both give false.
                    return !string.IsNullOrEmpty(Value);
                }
            }
        }

        public enum DSRetValEnum
        {
            VALUE_FETCHED,
            VALUE_NOTFETCHED,
            FAILED
        }

        /// <summary>
        /// Carries a filled DataSet; the default instance holds null.
        /// </summary>
        public class DSRetVal : SQLErrorRetVal
        {
            public DSRetValEnum Type { get; set; }
            public DataSet Value { get; set; }

            public DSRetVal()
            {
                Type = DataType.DSRetValEnum.FAILED;
                Value = null;
            }

            public DSRetVal(DSRetValEnum Type, DataSet Value, int nError, string ErrorMsg, SqlErrorCollection Errors)
                : base(nError, ErrorMsg, Errors)
            {
                this.Type = Type;
                this.Value = Value;
            }

            public bool IsValidValue
            {
                get
                {
                    // IsEmptyDataSet treats null, a set with no tables, or a single table with no
                    // rows as empty, so a set of two tables passes even when both are empty.
                    return Value != null && !DataTypeValidation.IsEmptyDataSet(Value);
                }
            }

            public DataRowCollection GetRows
            {
                get
                {
                    if (IsValidValue)
                    {
                        // Only the first table's rows are exposed, and null comes back when
                        // IsValidValue is false, so callers test IsValidValue before enumerating.
                        return this.Value.Tables[0].Rows;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Base for every result wrapper; the default state uses -1 as "no error number", an empty
        /// message and no error collection.
        /// </summary>
        public abstract class SQLErrorRetVal
        {
            public int nError { get; set; }
            public string ErrorMsg { get; set; }
            public SqlErrorCollection Errors { get; set; }

            public SQLErrorRetVal()
            {
                nError = -1;
                ErrorMsg = string.Empty;
                Errors = null;
            }

            public SQLErrorRetVal(int nError, string ErrorMsg, SqlErrorCollection Errors)
            {
                this.nError = nError;
                this.ErrorMsg = ErrorMsg;
                this.Errors = Errors;
            }

            public bool ContainsSqlErrorInfo
            {
                get
                {
                    // Both an error number other than -1 and a non-empty message are needed, so a
                    // number without a message counts as having no error info.
                    return nError != -1 && !string.IsNullOrEmpty(ErrorMsg);
                }
            }

            public int GetErrorCount
            {
                get
                {
                    if (Errors != null)
                    {
                        return Errors.Count;
                    }
                    return 0;
                }
            }

            /// <summary>
            /// Returns null rather than an empty list when there is no error collection, while
            /// GetErrorCount returns 0 in that same case.
            /// </summary>
            public List<int> GetAllErrorNumbers
            {
                get
                {
                    if (Errors != null)
                    {
                        List<int> list = new List<int>();
                        foreach (SqlError err in Errors)
                        {
                            list.Add(err.Number);
                        }
                        return list;
                    }
                    return null;
                }
            }
        }

        #endregion SQL Return Type

        #region SQL Default Database

        /// <summary>
        /// Member names are spelled as the database names themselves, because IsSQLDefaultDatabase
        /// matches a name against them with Enum.IsDefined.
        /// </summary>
        public enum SQLDefaultDatabase
        {
            master,
            model,
            msdb,
            tempdb,
            Northwind,
            pubs
        };

        public static string SQLMasterDBName { get { return DataType.SQLDefaultDatabase.master.ToString(); } }
        /// <summary>
        /// Compares after ToUpper on both sides, so "Master" and "MASTER" both match.
        /// </summary>
        public static bool IsSQLMasterDB(string strDatabaseName) { return SQLMasterDBName.ToUpper() == strDatabaseName.ToUpper(); }

        #endregion SQL Default Database

        #region SQL Table Permissions
        // Strings are very error prone, so string representation for each table parameters
        public enum SQLTablePermission
        {
            SELECT,
            UPDATE,
            INSERT,
            DELETE,
            REFERENCES
        }

        private static string SQLTablePermissionToSQL(SQLTablePermission TablePermission)
        {
            switch (TablePermission)
            {
                case SQLTablePermission.REFERENCES:
                    return TablePermission.ToString().Replace('_', ' ');
                default:
                    return TablePermission.ToString();
            }
        }

        /// <summary>
        /// Copies the values in the order Enum.GetValues returns them, which for these
        /// default-numbered members is declaration order.
        /// </summary>
        public static SQLTablePermission[] SQLTablePermission_All()
        {
            SQLTablePermission[] permissions = new SQLTablePermission[Enum.GetValues(typeof(SQLTablePermission)).Length];
            int i = 0;
            foreach (SQLTablePermission tPermission in Enum.GetValues(typeof(SQLTablePermission)))
            {
                permissions[i] = tPermission;
                i++;
            }
            return permissions;
        }

        /// <summary>
        /// For ("Orders", "bob", GRANT, [SELECT, INSERT]) the result is "GRANT SELECT,INSERT ON
        /// [dbo].[Orders] TO [bob]"; an empty table name or user name, or a null array, gives an
        /// empty string.
        /// </summary>
        public static string BuildSQLTablePermissionsStr(string TableName, string Username, SQLPermissionAction Action, SQLTablePermission[] tablePermissions)
        {
            if (string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(Username) || tablePermissions == null)
                return string.Empty;
            string strText = Action.ToString() + " ";
            for (int i = 0; i < tablePermissions.Length; i++)
            {
                strText += SQLTablePermissionToSQL(tablePermissions[i]);
                if (i != tablePermissions.Length - 1)
                {
                    strText += ",";
                }
            }
            // Each closing bracket in the name is doubled so it stays inside the bracket
            // delimiters, for example "a]b" becomes "[a]]b]".
            strText += string.Format(" ON {0}.[{1}]", "[dbo]", TableName.Replace("]", "]]"));
            // REVOKE takes FROM, while GRANT and DENY take TO.
            if (Action == SQLPermissionAction.REVOKE)
            {
                strText += " FROM ";
            }
            else
            {
                strText += " TO ";
            }
            strText += string.Format("[{0}]", Username.Replace("]", "]]"));
            return strText;
        }
        #endregion SQL Table Permissions

        #region SQL Database Permissions
        // Strings are very error prone, so string representation for each table parameters
        public enum SQLDatabasePermission
        {
            // NOTE: "CREATE_DATABASE" is sent only in certain case when master database is the only database sent for permissions. Careful understanding is necessary
            CREATE_DATABASE,
            CONNECT,
            CREATE_TABLE,
            CREATE_DEFAULT,
            CREATE_FUNCTION,
            CREATE_PROCEDURE,
            CREATE_RULE,
            CREATE_VIEW,
            BACKUP_DATABASE,
            BACKUP_LOG
        }

        /// <summary>
        /// Underscores become spaces to form the statement keywords, so CREATE_TABLE becomes
        /// "CREATE TABLE" and BACKUP_LOG becomes "BACKUP LOG"; CONNECT is returned unchanged.
        /// </summary>
        private static string SQLDatabasePermissionToSQL(SQLDatabasePermission DatabasePermission)
        {
            switch (DatabasePermission)
            {
                case SQLDatabasePermission.CREATE_DATABASE:
                case SQLDatabasePermission.CREATE_TABLE:
                case SQLDatabasePermission.CREATE_DEFAULT:
                case SQLDatabasePermission.CREATE_FUNCTION:
                case SQLDatabasePermission.CREATE_PROCEDURE:
                case SQLDatabasePermission.CREATE_RULE:
                case SQLDatabasePermission.CREATE_VIEW:
                case SQLDatabasePermission.BACKUP_DATABASE:
                case SQLDatabasePermission.BACKUP_LOG:
                    return DatabasePermission.ToString().Replace('_', ' ');
                case SQLDatabasePermission.CONNECT:
                    return DatabasePermission.ToString();
                default:
                    return DatabasePermission.ToString().Replace('_', ' ');
            }
        }

        public static SQLDatabasePermission[] SQLDatabasePermission_All()
        {
            SQLDatabasePermission[] permissions = new SQLDatabasePermission[Enum.GetValues(typeof(SQLDatabasePermission)).Length];
            int i = 0;
            foreach (SQLDatabasePermission tPermission in Enum.GetValues(typeof(SQLDatabasePermission)))
            {
                permissions[i] = tPermission;
                i++;
            }
            return permissions;
        }

        /// <summary>
        /// The text has no ON clause, so the statement applies to whichever database the caller
        /// runs it in. For example, "bob" with [CONNECT, CREATE_TABLE], GRANT and a non-master
        /// database gives "GRANT CONNECT,CREATE TABLE TO [bob]".
        /// </summary>
        public static string BuildSQLDatabasePermissionsStr(string Username, SQLDatabasePermission[] databasePermissions, SQLPermissionAction Action, bool bIsMasterDB)
        {
            if (string.IsNullOrEmpty(Username) || databasePermissions == null)
                return string.Empty;
            string strText = Action.ToString() + " ";
            for (int i = 0; i < databasePermissions.Length; i++)
            {
                // only the master database can have CREATE DATABASE permission !
                // so if the permission is not CREATE DATABASE or the database is master, continue
                if (databasePermissions[i] != SQLDatabasePermission.CREATE_DATABASE || bIsMasterDB)
                {
                    // The separator is written only when a permission has already been written.
                    if (!strText.EndsWith(" "))
                    {
                        strText += ",";
                    }
                    // With [CREATE_DATABASE, CONNECT] on a non-master database, the first entry is
                    // skipped, so CONNECT follows "GRANT " with no comma in front of it.
                    strText += SQLDatabasePermissionToSQL(databasePermissions[i]);
                }
            }
            if (Action == SQLPermissionAction.REVOKE)
            {
                strText += " FROM ";
            }
            else
            {
                strText += " TO ";
            }
            // The user name is bracketed and its closing brackets are doubled, as in the
            // table-permission builder.
            strText += string.Format("[{0}]", Username.Replace("]", "]]"));
            return strText;
        }
        #endregion SQL Database Permissions

        #region SQL Server Role
        /// <summary>
        /// Names are spelled as the fixed server role names, so ToString gives the text used in
        /// role statements.
        /// </summary>
        public enum SQLServerRole
        {
            sysadmin,
            securityadmin,
            serveradmin,
            setupadmin,
            processadmin,
            diskadmin,
            dbcreator,
            bulkadmin
        }
        #endregion SQL Server Role

        #region SQL Server User Role

        /// <summary>
        /// Names are spelled as the fixed database role names, so ToString can be used directly as
        /// the role name.
        /// </summary>
        public enum SQLServerUserRole
        {
            db_accessadmin,
            db_backupoperator,
            db_datareader,
            db_datawriter,
            db_ddladmin,
            db_denydatareader,
            db_denydatawriter,
            db_owner,
            db_securityadmin
        }
        #endregion SQL Server User Role

        #region SQL Server Version
        /// <summary>
        /// WelnenixSpec compares the value returned by SQLServerSpec.SQLGeneral.SQLServerVersion
        /// against these members to choose a code path.
        /// </summary>
        public enum SQLServerVersion
        {
            SQL_SERVER_2000 = 80,
            SQL_SERVER_2005 = 90,
            SQL_SERVER_2008 = 100
        }
        #endregion SQL Server Version

        #region SQL Permission
        /// <summary>
        /// The member name is written directly as the leading keyword of each permission statement,
        /// and the builders pick FROM for REVOKE and TO for the other two.
        /// </summary>
        public enum SQLPermissionAction
        {
            GRANT,
            REVOKE,
            DENY
        }
        #endregion SQL Permission

    }
}

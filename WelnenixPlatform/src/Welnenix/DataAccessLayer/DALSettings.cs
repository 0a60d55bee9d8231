/*
 * Keeps the default SQL Server login in static fields, loaded lazily from a credential UDL file,
 * verified against the server, and written back when assigned. Loading that login also registers
 * the shared database UDL on DB and raises DefaultCredentialChanged. The user (practice) database
 * UDL is then derived from the shared one. Its change event can be deferred and raised by a later
 * call for the same name.
 */
using System;
using System.Windows.Forms;
using static Welnenix.DataAccessLayer.DataType;
using Welnenix.Platform;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace Welnenix.DataAccessLayer
{
    public static class DALSettings
    {
        public const string DEFAULT_CREDENTIAL_UDL_FILENAME = "ServerCredential.udl";
        /// <summary>
        /// Rebuilt on every access from the common data-links folder and the file name.
        /// </summary>
        public static string DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH { get { return AppFolders.AppDirectoryCommonDataLinks + "\\" + DEFAULT_CREDENTIAL_UDL_FILENAME; } }
        
        public static SQLLoginCredential UDLFileCredentials 
        {
            get 
            {
                // The file is re-read on each get, with nothing cached; an unreadable file gives
                // null.
                UDL loadedudl = UDL.UDLReadInFromFile(DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH);
                if (loadedudl == null)
                    return null;

                // The stored password is decrypted only when SecureDAL.IsInternal is false.
                if (SecureDAL.IsInternal)
                    return new SQLLoginCredential(loadedudl.ServerOrServerNInstance, loadedudl.Username, loadedudl.Password);
                else
                    return new SQLLoginCredential(loadedudl.ServerOrServerNInstance, loadedudl.Username, Welnenix.Platform.Encryption.DecryptText(loadedudl.Password));
            }
        }
        /// <summary>
        /// False when no credential file exists, so a missing file never counts as a down server.
        /// </summary>
        public static bool IsUDLFileSetButSQLServerIsDown()
        {
            SQLLoginCredential test = DALSettings.UDLFileCredentials;
            if (test != null && !SQLGeneral.SQLServerCheckConnectionNCredential(test, 5))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Null means not loaded or last load failed; both getters then retry the load, with
        /// verification, on every read.
        /// </summary>
        private static DataType.SQLLoginCredential _defaultCredential = null;
        public static event CredentialChanged DefaultCredentialChanged;
        public delegate void CredentialChanged(EventArgs e);

        private static bool _IsValidDefaultCredential = false;
        public static event PracticeChanged PracticeDatabaseChanged;
        public delegate void PracticeChanged(EventArgs e);
        /// <summary>
        /// Holds a database name set without raising PracticeDatabaseChanged, so a later request
        /// for the same name can raise it once; empty means nothing is pending.
        /// </summary>
        private static string _LastNonEventFiredPracticeDatabase = "";

        public static bool IsValidDefaultCredential
        {
            get
            {
                if (_defaultCredential == null) 
                    _IsValidDefaultCredential = LoadDefaultCredentials(true);
                return _IsValidDefaultCredential;
            }
        }

        public static bool IsDefaultCredentialSet
        {
            get { return null != _defaultCredential; }
        }

        /// <summary>
        /// Checks run cheapest first: field syntax, difference from the cached credential, reserved
        /// instance names, then server start, connection, version and instance checks. A credential
        /// equal to the cached one fails, so re-verifying the current login returns false.
        /// </summary>
        public static bool VerifyCredential(DataType.SQLLoginCredential credential)
        {
            if (credential.IsValidUserCredential == false || credential.IsValidServerOrServerNInstanceName == false)
                return false;

            if (IsDifferentDefaultCredentials(credential) == false)
                return false;

            // Instance names WELNENIX_SQL and PP_SQL are rejected whatever their case.
            if (credential.Instance.ToUpper() == "WELNENIX_SQL" || credential.Instance.ToUpper() == "PP_SQL")
                return false;

            // Only this local copy is normalized; the caller's credential is not changed.
            credential = SQLLoginCleanupTransform(credential);
            SQLServerSpec.SQLGeneral.SQLServerServiceStart(credential.ServerOrServerNInstance, 5);

            if (SQLGeneral.SQLServerCheckConnectionNCredential(credential, 5) == false)
            {
                ValleRiaReflect.ShowMessageBoxError("SQL Server Connection Failure", "Failure to connect to specified SQL Server using the specified Credentials. Make sure Credentials are Valid and that the SQL Server is running and reachable over the Network.");
                return false;
            }

            try
            {
                string strSQL_SERVER = "SQL_SERVER_2008";
                // The minimum version is parsed from its enum name. Any exception, from parsing or
                // from the version query, returns false with no message box.
                SQLServerVersion neededVersion = (SQLServerVersion)Enum.Parse(typeof(SQLServerVersion), strSQL_SERVER);
                if (SQLGeneral.SQLServerVersion(credential) < neededVersion)
                {
                    ValleRiaReflect.ShowMessageBoxError("SQL Server Version Failure", String.Format("Specified SQL Server is not of correct SQL Server version '{0}'. Make sure to specify a valid SQL Server instance using version '{0}'.", strSQL_SERVER));
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (SQLWelnenixSpec.CheckSQLInstanceForWelnenixUse(credential) == false)
                return false;

            return true;
        }

        private static SQLLoginCredential SQLLoginCleanupTransform(SQLLoginCredential credential)
        {
            if (credential.Server.ToUpper() == "LOCALHOST" || credential.Server == "127.0.0.1")
            {
                string host = System.Net.Dns.GetHostName();
                credential = credential.WithServerName(host);
            }
            return credential;
        }

        public static DataType.SQLLoginCredential DefaultCredential
        {
            get
            {
                if (_defaultCredential == null)
                    _IsValidDefaultCredential = LoadDefaultCredentials(true);

                return _defaultCredential;
            }
            // A null or failing credential is ignored without notice. Otherwise the normalized
            // credential is cached and written out, then reloaded from the file without a second
            // verification. If the write fails, the cache is cleared and marked invalid.
            set
            {
                if (value != null && VerifyCredential(value))
                {
                    _defaultCredential = SQLLoginCleanupTransform(value);
                    if (WriteDefaultCredentials())
                        _IsValidDefaultCredential = LoadDefaultCredentials(false);
                    else
                    {
                        _defaultCredential = null;
                        _IsValidDefaultCredential = false;
                    }
                }
            }
        }

        public static bool IsUserDatabaseSet 
        {
            get { return null != DB.GetUDL(DB_Database.WELNENIX_USER);}
        }

        /// <summary>
        /// The server must match the cached default credential, ignoring case. The database's
        /// existence is checked with the default credential, not with the login in the UDL.
        /// </summary>
        public static bool IsValidUserDatabaseUDL(UDL udl)
        {
            if (udl.IsValidServerOrServerNInstanceName == false || udl.IsValidDataBaseName == false)
                return false;
            if (_defaultCredential == null)
                return false;
            if (udl.ServerOrServerNInstance.ToUpper() != _defaultCredential.ServerOrServerNInstance.ToUpper())
                return false;

            return SQLServerSpec.SQLDatabase.DatabaseExists(_defaultCredential, udl.DataBase);
        }

        /// <summary>
        /// Reading IsValidDefaultCredential triggers the lazy load first. The two-argument overload
        /// reads the field directly and returns false if nothing has been loaded yet.
        /// </summary>
        public static bool SetUserDatabase(string DatabaseName)
        {
            if (IsValidDefaultCredential == false)
                return false;
            else
                return SetUserDatabase(DatabaseName, true);
        }

        public static bool SetUserDatabase(string DatabaseName, bool bFirePracticeChangedEvent)
        {
            if (DataTypeValidation.IsValidDatabaseName(DatabaseName) == false)
                return false;
            if (_IsValidDefaultCredential == false)
                return false;

            // The same name, ignoring case, is already set. This returns true only when that name
            // is pending, firing is asked for and there is a subscriber. Example: ("Clinic",
            // false) stores "Clinic"; ("clinic", true) then raises the event and returns true; a
            // third call returns false.
            if (IsUserDatabaseSet && DB.GetUDL(DB_Database.WELNENIX_USER).DataBase.ToUpper().CompareTo(DatabaseName.ToUpper()) == 0)
            {
                // Is set AND is equal
                if (!string.IsNullOrEmpty(_LastNonEventFiredPracticeDatabase) & bFirePracticeChangedEvent == true)
                {
                    // but was not previous fired
                    if (_LastNonEventFiredPracticeDatabase.ToUpper().CompareTo(DatabaseName.ToUpper()) == 0 && PracticeDatabaseChanged != null)
                    {
                        PracticeDatabaseChanged(new EventArgs());
                        _LastNonEventFiredPracticeDatabase = "";
                        return true;
                    }
                }

                return false;
            }
            else if (SQLDatabase.DatabaseExists(_defaultCredential, DatabaseName) == false)
            {
                return false;
            }

            // Cloned from the shared UDL, so server and login match it and only the database name
            // differs.
            UDL newUDL = (UDL)DB.dbShared.UDL.Clone();
            newUDL.DataBase = DatabaseName;
            DB.SetUDL(DB_Database.WELNENIX_USER, newUDL);

            // If firing is not asked for, or no one subscribes, the name is stored as pending
            // instead.
            if (bFirePracticeChangedEvent && PracticeDatabaseChanged != null)
            {
                _LastNonEventFiredPracticeDatabase = "";
                PracticeDatabaseChanged(new EventArgs());
            }
            else
            {
                _LastNonEventFiredPracticeDatabase = DatabaseName;
            }
            return true;
        }

        public static void ResetUserDatabase()
        {
            DB.SetUDL(DB_Database.WELNENIX_USER, null);
        }

        #region Internal Methods

        /// <summary>
        /// Works on a copy with the fixed name "Welnenix SharedData", so the caller's UDL keeps its
        /// own database name.
        /// </summary>
        private static void SetSharedDatabase(UDL udl)
        {
            UDL newUDL = (UDL)udl.Clone();
            newUDL.DataBase = "Welnenix SharedData";
            DB.SetUDL(DB_Database.WELNENIX_SHARED, newUDL);
        }

        private static void ResetSharedDatabase()
        {
            DB.SetUDL(DB_Database.WELNENIX_SHARED, null);
        }

        /// <summary>
        /// A null new credential never counts as different. With nothing cached, any non-null one
        /// does. Otherwise CompareTo decides.
        /// </summary>
        private static bool IsDifferentDefaultCredentials(SQLLoginCredential newCredential)
        {
            if (_defaultCredential == null && newCredential == null)
                return false;
            if (_defaultCredential != null && newCredential == null)
                return false;
            if (_defaultCredential == null && newCredential != null)
                return true;
            return _defaultCredential.CompareTo(newCredential) != 0;
        }

        /// <summary>
        /// The stored password is used as read. On any failure this returns false and leaves the
        /// previous cache untouched. On success it caches, marks valid, sets the shared database
        /// and raises DefaultCredentialChanged, in that order.
        /// </summary>
        private static bool LoadDefaultCredentials(bool bVerfyCredential)
        {
            var udl = UDL.UDLReadInFromFile(DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH);
            if (udl == null)
                return false;

            SQLLoginCredential tmpcred = null;
            tmpcred = new SQLLoginCredential(udl.ServerOrServerNInstance, udl.Username, udl.Password);
            if (bVerfyCredential && !VerifyCredential(tmpcred))
                return false;

            _defaultCredential = null;
            _defaultCredential = tmpcred;
            _IsValidDefaultCredential = true;

            SetSharedDatabase(udl);

            if (DefaultCredentialChanged != null)
            {
                DefaultCredentialChanged(new EventArgs());
            }
            return true;
        }

        private static bool WriteDefaultCredentials()
        {
            // With nothing cached there is nothing to write, so false is returned and the file is
            // not touched.
            if (_defaultCredential == null)
                return false;

            UDL udl = new UDL();
            udl.ServerOrServerNInstance = _defaultCredential.ServerOrServerNInstance;
            udl.Username = _defaultCredential.User;
            // The plain password is written; the file encrypts its whole line.
            udl.Password = _defaultCredential._Password;
            return UDL.UDLWriteOutToToFile(DALSettings.DEFAULT_CREDENTIAL_UDL_FILENAME_N_PATH, udl);
        }

        #endregion
    }
}

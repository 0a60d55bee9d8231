/*
 * Holds the parts of a database connection string (server with optional instance, catalog, user,
 * password, timeout and security flags), rebuilds the string from them, and saves or loads it as
 * an encrypted text file. UDLReadInFromFile decrypts the file line by line, drops its header lines
 * and hands the rest to Parse, which fills the properties through their setters. ConnectionString
 * reads them back through the validation getters. The Password getter passes its value through
 * EncryptText unless SecureDAL reports an internal caller or the write path has set _PlainPassword
 * for the length of its read.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Welnenix.DataAccessLayer
{
    public class UDL : ICloneable
    {
        /// <summary>
        /// Stored exactly as assigned; only the getter applies encryption.
        /// </summary>
        string _Password;
        /// <summary>
        /// True only while UDLWriteOutToToFile reads the connection string, so Password returns the
        /// stored text during that read.
        /// </summary>
        bool _PlainPassword;

        public string DataBase { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Every reader of Password, including IsValidPassword and ConnectionString, sees the
        /// encrypted form for non-internal callers. The setter does not decrypt, so assigning an
        /// encrypted value stores it as it is.
        /// </summary>
        public string Password { get { if(SecureDAL.IsInternal || _PlainPassword) return _Password; return Platform.Encryption.EncryptText(_Password); }
            set { _Password = value; }
        }

        private int _ConnectionTimeout = 15;
        public int ConnectionTimeout
        {
            get { return _ConnectionTimeout; }
            set
            {
                // A value outside 0 to 3600 is ignored without error; setting 4000, for example,
                // keeps the previous timeout.
                if (value >= 0 && value <= 3600)
                    _ConnectionTimeout = value;
            }
        }

        public string ServerAddress { get; private set; }
        public string InstanceName { get; private set; }
        public string ServerOrServerNInstance
        {
            get
            {
                // If the server is valid and the instance is not, only the server is returned. An
                // invalid server yields an empty string even when the instance is valid.
                if (IsValidServerName && IsValidInstanceName)
                    return ServerAddress + "\\" + InstanceName;
                else if (IsValidServerName && !IsValidInstanceName)
                    return ServerAddress;
                return string.Empty;
            }
            set
            {
                // "srv\inst" splits into two parts. "a\b\c" gives three and falls to the
                // server-only branch, where the whole value, backslashes included, must pass as a
                // server name. A null value throws here.
                string[] splits = value.Split(new char[] { '\\' });
                if(splits.Length == 2) // server\instance
                {
                    if (DataTypeValidation.IsValidServerName(splits[0]) && DataTypeValidation.IsValidInstanceName(splits[1]))
                    {
                        ServerAddress = splits[0];
                        InstanceName = splits[1];
                    }
                    else
                        throw new Exception("Invalid ServerAddressNInstance Value");
                }
                else // server only
                {
                    if (DataTypeValidation.IsValidServerName(value))
                    {
                        // InstanceName is cleared here, so a previously parsed instance does not
                        // survive a later server-only value.
                        ServerAddress = value;
                        InstanceName = null;
                    }
                    else
                        throw new Exception("Invalid ServerAddressNInstance Value");
                }
            }
        }
        
        public string IntegratedSecurity { get; private set; }
        public bool TrustedConnection { get; set; }
        public bool PersistSecurityInfo { get; set; }

        public UDL()
        {
            // Persist Security Info is on by default, so a new instance emits that segment.
            PersistSecurityInfo = true;
            TrustedConnection = false;
            IntegratedSecurity = "";
        }

        /// <summary>
        /// Splits on ';' and on the first '=' without quoting rules, so a value containing ';' is
        /// cut short; unknown keys and malformed pairs are skipped silently.
        /// </summary>
        public void Parse(string ConnectionString)
        {
            if (string.IsNullOrEmpty(ConnectionString))
                return;

            string[] Splits = ConnectionString.Split(new char[] { ';' });

            foreach (string str in Splits)
            {
                // A limit of 2 keeps any later '=' in the value, so "Password=a=b" gives the key
                // "Password" and the value "a=b".
                string[] singleSplit = str.Split(new char[] { '=' }, 2);

                // A pair without '=' throws on singleSplit[1], as do a bad bool and an invalid
                // Data Source; the catch skips only that pair and keeps the ones already set. Keys
                // are upper-cased but not trimmed, so " Data Source" with a leading space reaches
                // default.
                try
                {
                    switch (singleSplit[0].ToUpper())
                    {
                        case "PERSIST SECURITY INFO":
                            PersistSecurityInfo = bool.Parse(singleSplit[1]);
                            break;
                        case "DATA SOURCE":
                            ServerOrServerNInstance = singleSplit[1];
                            break;
                        case "INITIAL CATALOG":
                            DataBase = singleSplit[1];
                            break;
                        case "USER ID":
                            Username = singleSplit[1];
                            break;
                        case "PASSWORD":
                            Password = singleSplit[1];
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex) { }
            }
        }

        public string ConnectionString
        {
            get
            {
                // With no server address the result is empty, whatever the other fields hold.
                if (!string.IsNullOrEmpty(ServerAddress))
                {
                    string connectionString = string.Empty;

                    //form server
                    if(IsValidServerNInstanceName)
                        connectionString = string.Format("Data Source={0}\\{1};", ServerAddress, InstanceName);
                    else if (IsValidServerName)
                        connectionString = string.Format("Data Source={0};", ServerAddress);
                    else
                        throw new Exception("Invalid UDL Server Parameter");

                    //form database
                    if (IsValidDataBaseName)
                    {
                        string sDbSegment = string.Format("Initial Catalog={0};", DataBase);
                        connectionString += sDbSegment;
                    }

                    //from username n password
                    if (!_NoUserCredentials)
                    {
                        if (IsValidUsername)
                        {
                            string UserSegment = string.Format("User ID={0};", Username);
                            connectionString += UserSegment;
                        }

                        if (IsValidPassword)
                        {
                            // Password is read through its getter, so callers that are not
                            // internal get the encrypted value in this segment.
                            string PasswordSegment = string.Format("Password={0};", Password);
                            connectionString += PasswordSegment;
                        }
                    }

                    if (TrustedConnection && !string.IsNullOrEmpty(IntegratedSecurity))
                    {
                        string TrustedSegment = string.Format("Trusted_Connection={0};Integrated Security={1}", TrustedConnection.ToString(), IntegratedSecurity);
                        connectionString += TrustedSegment;
                    }

                    if (PersistSecurityInfo)
                    {
                        string PersistSegment = string.Format("Persist Security Info={0};", PersistSecurityInfo.ToString());
                        connectionString += PersistSegment;
                    }

                    // The timeout is always appended last. Server srv, instance inst, db, u and p
                    // with the defaults give "Data Source=srv\inst;Initial Catalog=db;User
                    // ID=u;Password=p;Persist Security Info=True;Connection Timeout=15;".
                    string sTimeout = string.Format("Connection Timeout={0};", ConnectionTimeout.ToString());
                    connectionString += sTimeout;

                    return connectionString;
                }
                else
                    return string.Empty;
            }
        }

        public string ConnectionStringLegacy
        {
            get { return "Provider=SQLOLEDB.1;OLE DB Services=-2;" + ConnectionString; }
        }

        bool _NoUserCredentials;
        public string ConnectionStringLegacy_NoCredentials
        {
            get
            {
                // The flag changes instance state only for this one read and is cleared before
                // returning, so later ConnectionString reads include the credentials again.
                _NoUserCredentials = true;
                string sCS = ConnectionStringLegacy;
                _NoUserCredentials = false;

                return sCS;
            }
        }
                
        /// <summary>
        /// Returns null for a missing file, for a file with no usable content, and for any
        /// exception while reading or parsing.
        /// </summary>
        public static UDL UDLReadInFromFile(string FileNameNPath)
        {
            if (!System.IO.File.Exists(FileNameNPath))
                return null;

            try
            {
                string connString = string.Empty;

                using (FileStream stream = new FileStream(FileNameNPath, FileMode.Open))
                using (System.IO.StreamReader reader = new StreamReader(stream, Encoding.Unicode))
                {
                    string oneLine = string.Empty;
                    while ((oneLine = reader.ReadLine()) != null)
                    {
                        // Each line is decrypted on its own, as each was encrypted on its own when
                        // written.
                        oneLine = Platform.Encryption.DecryptText(oneLine);

                        // These are the header and comment lines written ahead of the connection
                        // string.
                        if (oneLine.StartsWith("[oledb]") || oneLine.StartsWith(";"))
                            continue;

                        // Lines are joined with no separator, which relies on every segment ending
                        // in ';'.
                        connString += oneLine;
                    }
                }

                connString = connString.Trim();

                if (string.IsNullOrEmpty(connString))
                    return null;

                UDL udl = new UDL();
                // The Provider and OLE DB Services keys from the legacy prefix match no case in
                // Parse and are skipped. The password was saved as plain text, so it is stored as
                // plain text here.
                udl.Parse(connString);

                return udl;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static bool UDLWriteOutToToFile(string FileNameNPath, UDL udl)
        {
            try
            {
                // GetDirectoryName gives an empty string for a bare file name, and then no folder
                // is created.
                string sDirectory = System.IO.Path.GetDirectoryName(FileNameNPath);

                if (!string.IsNullOrEmpty(sDirectory) && !System.IO.Directory.Exists(sDirectory))
                {
                    System.IO.Directory.CreateDirectory(sDirectory);
                }

                // FileMode.Create truncates an existing file or creates a new one.
                using (FileStream stream = new FileStream(FileNameNPath, FileMode.Create))
                using (System.IO.StreamWriter writer = new StreamWriter(stream, Encoding.Unicode))
                {
                    writer.WriteLine(Platform.Encryption.EncryptText("[oledb]"));
                    writer.WriteLine(Platform.Encryption.EncryptText("; Everything after this line is an OLE DB initstring"));
                    // Password is read as plain text here for any caller, and is encrypted with
                    // the line.
                    string sCS;
                    udl._PlainPassword = true;
                    // The finally resets the flag even if building the string throws, so later
                    // reads encrypt again.
                    try { sCS = udl.ConnectionStringLegacy; }
                    finally { udl._PlainPassword = false; }
                    writer.WriteLine(Platform.Encryption.EncryptText(sCS));
                    writer.Close();
                    stream.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user in a message box and reported as false.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return false;
        }

        #region Validation Functions
        public bool IsValid
        {
            get
            {
                // All three checks read through the getters, so for callers that are not internal
                // the credential check sees the encrypted password.
                return IsValidServerOrServerNInstanceName &&
                        IsValidUserCredential &&
                        IsValidDataBaseName;
            }
        }

        public bool IsValidServerName
        {
            get
            {
                return DataTypeValidation.IsValidServerName(ServerAddress);
            }
        }

        public bool IsValidInstanceName
        {
            get
            {
                return DataTypeValidation.IsValidInstanceName(InstanceName);
            }
        }

        public bool IsValidServerNInstanceName
        {
            get
            {
                // The getter returns an empty string when the server is invalid, and that empty
                // string is what gets validated here.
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
        public bool IsValidUsername
        {
            get
            {
                return DataTypeValidation.IsValidUserName(Username);
            }
        }

        public bool IsValidPassword
        {
            get
            {
                return DataTypeValidation.IsValidPassword(Password);
            }
        }

        public bool IsValidUserCredential
        {
            get
            {
                return DataTypeValidation.IsValidUserCredential(Username, Password);
            }
        }

        public bool IsValidDataBaseName
        {
            get
            {
                return DataTypeValidation.IsValidDatabaseName(DataBase);
            }      
        }
        #endregion

        public object Clone()
        {
            // Shallow copy: the strings and both private flags carry over, and strings can't be
            // changed, so the copies stay independent.
            return this.MemberwiseClone();
        }
    }
}

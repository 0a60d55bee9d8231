using System;
using System.Linq;
using System.Data;
using Welnenix.Platform;

namespace Welnenix.DataAccessLayer
{
    public static class DataTypeValidation
    {
        #region Character Sets for different Naming Convention
        /// <summary>
        /// Each character set lists every allowed character; ContainsOnlyLegalChars rejects any
        /// character that is not listed.
        /// </summary>
        private const string CharSet_AllowedCharactersAlphaNum = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        private const string CharSet_AllowedServerNameSpecial = CharSet_AllowedCharactersAlphaNum + " -_.";
        private const string CharSet_AllowedDatabaseNameSpecial = CharSet_AllowedCharactersAlphaNum + " -_!@#$%^&*()_{}\\|:\":/?.,<>~`*-+[]'";

        private const string CharSet_AllowedInstanceNameSpecial = CharSet_AllowedCharactersAlphaNum + "-$_";
        private const string CharSet_AllowedUserNameSpecial = CharSet_AllowedCharactersAlphaNum + " -_";
        private const string CharSet_AllowedPasswordSpecial = CharSet_AllowedCharactersAlphaNum + " -_!@#$%^&*()_{}\\|:\":/?.,<>~`*-+[]'"; // must be able to hold database naming convention password is subset of it
        #endregion Character Sets for different Naming Convention

        #region Helper Functions
        // Return true if $TextToEvaluate$ contains all legal characters from $TextToEvaluateWith$
        private static bool ContainsOnlyLegalChars(string TextToEvaluate, string TextToEvaluateWith)
        {
            char[] charArray = TextToEvaluate.ToCharArray();
            foreach (char c in charArray)
            {
                if (TextToEvaluateWith.IndexOf(c) < 0)
                {
                    // Illegal character found !
                    return false;
                }
            }
            return true;
        }
        #endregion Helper Functions

        #region Generic SQL Default Database
        public static bool IsSQLDefaultDatabase(string strDatabaseName)
        {
            if (!IsValidDatabaseName(strDatabaseName))
                return false;
            try
            {
                // Case-sensitive, so "Master" is not treated as a default database while "master"
                // is; a number such as "1" is a plain name.
                return Enum.IsDefined(typeof(DataType.SQLDefaultDatabase), strDatabaseName);
            }
            catch (Exception) { }
            return false;
        }
        #endregion Generic SQL Default Database

        #region Generic DataSet Checking
        public static bool IsEmptyDataSet(DataSet dataset)
        {
            // Also true for a single table with no rows. Several tables count as non-empty even
            // when all of them are empty.
            if (dataset == null || dataset.Tables.Count == 0 || (dataset.Tables.Count == 1 && dataset.Tables[0].Rows.Count <= 0))
                return true;
            return false;
        }
        #endregion Generic DataSet Checking

        #region Table Naming Validation
        public static bool IsValidTableName(string strTableName)
        {
            if (string.IsNullOrEmpty(strTableName))
                return false;
            return true;
        }
        #endregion Table Naming Validation

        #region Database Naming Deduction and Validation
        // SQL database naming on SQL Server 2000: 
        // http://msdn.microsoft.com/en-us/library/ms190295(SQL.80).aspx
        // SQL database naming on SQL Server 2005: 
        // http://msdn.microsoft.com/en-us/library/ms190295(v=SQL.90).aspx
        // SQL database naming on SQL Server 2008: 
        // http://msdn.microsoft.com/en-us/library/ms190295(v=SQL.100).aspx
        public static bool IsValidDatabaseName(string strDatabaseName)
        {
            if (string.IsNullOrEmpty(strDatabaseName))
                return false;
            // Lengths from 1 to 127 pass, so a 128-character name is rejected.
            if (strDatabaseName.Length < 1 || strDatabaseName.Length >= 128)
                return false;

            // only letters, numbers and standard OS punctuation is allowed
            if (!ContainsOnlyLegalChars(strDatabaseName, CharSet_AllowedDatabaseNameSpecial))
                return false;
            // NOTE: having a space for a Database Name can produce issues if used as a Server Credential
            return true;
        }

        /// <summary>
        /// A valid name comes back unchanged. Otherwise dots become spaces and the name is cut to
        /// 52 characters. The result is not checked again, so it can still be invalid, and a null
        /// argument throws.
        /// </summary>
        public static string MakeValidDatabaseName(string strDatabaseName)
        {
            if (IsValidDatabaseName(strDatabaseName))
                return strDatabaseName;
            strDatabaseName = strDatabaseName.Replace('.', ' ');
            if (strDatabaseName.Length > 52)
                strDatabaseName = strDatabaseName.Substring(0, 52);
            return strDatabaseName;
        }
        #endregion Database Naming Deduction and Validation

        #region User Credentials Deduction and Validation

        public static bool IsValidUserName(string strUserName)
        {
            if (string.IsNullOrEmpty(strUserName))
                return false;

            // only letters, numbers and standard OS punctuation is allowed
            if (!ContainsOnlyLegalChars(strUserName, CharSet_AllowedUserNameSpecial))
                return false;

            // NOTE: having a space for a User Name can produce issues if used as a Server Credential
            return true;
        }

        public static bool IsValidPassword(string strPassword)
        {
            if (string.IsNullOrEmpty(strPassword))
                return false;

            // only letters, numbers and standard OS punctuation is allowed
            if (!ContainsOnlyLegalChars(strPassword, CharSet_AllowedPasswordSpecial))
                return false;

            // NOTE: having a space for a Password Name can produce issues if used as a Server Credential
            return true;
        }

        public static bool IsValidUserCredential(string strUserName, string strPassword)
        {
            return IsValidUserName(strUserName) && IsValidPassword(strPassword);
        }
        #endregion User Credentials Deduction and Validation

        #region SQL Server Deduction and Validation
        public static bool IsValidServerNInstanceName(string strServerNInstanceName)
        {
            if (!string.IsNullOrEmpty(strServerNInstanceName))
            {
                // Only the exact form server\instance passes; a name with no backslash or with two
                // backslashes fails.
                if (strServerNInstanceName.IndexOf('\\') >= 0)
                {
                    string[] splitStr = strServerNInstanceName.Split(new char[] { '\\' });
                    if (splitStr.Length == 2)
                    {
                        return IsValidServerName(splitStr[0]) && IsValidInstanceName(splitStr[1]);
                    }
                }
            }
            return false;
        }

        public static bool IsValidServerOrServerNInstanceName(string strServerOrServerNInstanceName)
        {
            string strServer = string.Empty;
            string strInstance = string.Empty;
            // check whether strServerOrServerNInstanceName is XXX\YYY form
            if (DataType.SplitServerNInstance(strServerOrServerNInstanceName, out strServer, out strInstance))
            {
                return IsValidServerNInstanceName(strServerOrServerNInstanceName);
            }

            // otherwise check whether strServerOrServerNInstanceName is a plain server name
            return IsValidServerName(strServerOrServerNInstanceName);
        }

        public static bool IsValidServerName(string strServerName)
        {
            if (string.IsNullOrEmpty(strServerName))
                return false;

            // only letters, numbers and standard OS punctuation is allowed
            if (!ContainsOnlyLegalChars(strServerName, CharSet_AllowedServerNameSpecial))
                return false;

            // NOTE: having a space for a server name can produce issues if used as a Server Credential
            return true;
        }

        public static bool IsValidInstanceName(string strInstanceName)
        {
            if (string.IsNullOrEmpty(strInstanceName))
                return false;
            // Instance names are limited to 1 to 18 characters.
            if (strInstanceName.Length < 1 || strInstanceName.Length > 18)
                return false;

            // only letters, numbers and '-', '$', '_' are allowed
            if (!ContainsOnlyLegalChars(strInstanceName, CharSet_AllowedInstanceNameSpecial))
                return false;

            return true;
        }
        #endregion SQL Server Validation
    }
}

// Stands in for WelnenixLegacyCore.dll, the core library of the native legacy application, which the data layer loads
// from the working directory: reads a legacy login's password from the "Welnenix User Logins" database of the legacy
// SQL Server instance, where the legacy setup (stubs/WelnenixSetup) keeps it, logging in as the legacy security login.
using System.Data.SqlClient;
using System.Reflection;
using Welnenix.DataAccessLayer;

namespace Welnenix.Legacy
{
    public static class Core
    {
        /// <summary>The password kept for the login, or null when there is none or the instance can't be read.</summary>
        public static string GetPasswordFromLegacyUserLoginsDB(string user, string serverNInstance)
        {
            var b = new SqlConnectionStringBuilder { DataSource = serverNInstance, InitialCatalog = "Welnenix User Logins", UserID = Hidden("WELNENIX_LEGACY_SECURITY_USER_NAME"),
                Password = Hidden("WELNENIX_LEGACY_SECURITY_USER_PASSWORD"), ConnectTimeout = 5 };
            try
            {
                using (var c = new SqlConnection(b.ConnectionString))
                using (var cmd = new SqlCommand("SELECT [Password] FROM [Login Password] WHERE [Login Name] = @user", c))
                {
                    cmd.Parameters.AddWithValue("@user", user);
                    c.Open();
                    return cmd.ExecuteScalar() as string;
                }
            }
            catch (SqlException)
            {
                return null;
            }
        }

        /// <summary>The security login's name and password as the data layer holds them.</summary>
        public static string Hidden(string constant)
        {
            return (string)typeof(SQLServerSpec.SQLWelnenixSpec).GetField(constant, BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
        }
    }
}

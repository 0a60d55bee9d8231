using System;

namespace Welnenix.DataAccessLayer
{
    public enum DB_Database { WELNENIX_USER, WELNENIX_SHARED }

    /// <summary>The program's two databases: the open practice (dbUser) and the shared database (dbShared).</summary>
    public static class DB
    {
        /// <summary>A database selected by a UDL, with the DB_Default commands on it.</summary>
        public class UDLDatabase : DB_Default
        {
            public UDL UDL { get; private set; }
            public string ConStr { get { return UDL.ConnectionString; } }
            public DataType.SQLLoginWithDBCredential Credential
            {
                get { return new DataType.SQLLoginWithDBCredential(UDL.ServerOrServerNInstance, UDL.DataBase, UDL.Username, UDL.Password); }
            }

            internal UDLDatabase(UDL udl) : base(udl.ConnectionString) { UDL = udl; }
        }

        private static UDLDatabase s_User, s_Shared;

        public static UDLDatabase dbUser { get { return s_User ?? throw new InvalidOperationException("No practice database is selected"); } }
        public static UDLDatabase dbShared { get { return s_Shared ?? throw new InvalidOperationException("The shared database is not set"); } }

        /// <summary>null when the database is not set.</summary>
        public static UDL GetUDL(DB_Database db)
        {
            UDLDatabase d = db == DB_Database.WELNENIX_USER ? s_User : s_Shared;
            return d == null ? null : d.UDL;
        }

        /// <summary>Selects the database by a copy of udl; null unsets it.</summary>
        public static void SetUDL(DB_Database db, UDL udl)
        {
            UDLDatabase d = udl == null ? null : new UDLDatabase((UDL)udl.Clone());
            if (db == DB_Database.WELNENIX_USER)
                s_User = d;
            else
                s_Shared = d;
        }
    }
}

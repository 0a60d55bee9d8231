/*
 * Lists SQL Server instances found by the ADO.NET network browse as "server" or "server\instance"
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;

namespace Welnenix.Platform
{
    public static class SQLInfoEnumerator
    {
        /// <summary>"SERVER" or "SERVER\INSTANCE" for each SQL Server that answers the network browse; empty when none or unsupported.</summary>
        public static string[] EnumerateSQLServers()
        {
            var names = new List<string>();
            try
            {
                DataTable t = SqlDataSourceEnumerator.Instance.GetDataSources();
                // Rows without a server name are skipped. An empty instance name yields the server
                // name alone.
                foreach (DataRow r in t.Rows)
                {
                    string server = r["ServerName"] as string, instance = r["InstanceName"] as string;
                    if (!string.IsNullOrEmpty(server))
                        names.Add(string.IsNullOrEmpty(instance) ? server : server + "\\" + instance);
                }
            }
            catch (Exception)
            {
            }
            // Any exception ends the browse quietly, returning whatever names were gathered before
            // it.
            return names.ToArray();
        }
    }
}

/*
 * Names, folder names, the RPC pipe name and registry key and value names shared by the service
 * and its client API.
 */
using System.Windows.Forms;

namespace MSLService
{
    public static class Constants
    {
        internal const string SERVICE_NAME = "draleRex MSL Connectivity Service";
        internal const string FOLDER_NAME = "draleRex MSL Connectivity Service";

        internal const string FOLDER_NAME_2x = "SynoLin Mobile Api";

        //Service RPC Pipe
        internal const string FH_RPC_PIPE = "MSLService.RPC";

        internal const string LOCAL_MACHINE_SUBKEY = "Software\\MSLService";
        internal const string LOCAL_MACHINE_INITIALSETUPDT = "InitialSetup";
        internal const string LOCAL_MACHINE_ENABLEMANUALAUTOUPDATE = "EnableManualAutoUpdates";
        internal const string LOCAL_MACHINE_MANUALAUTOUPDATEINTERVAL = "ManualAutoUpdateInterval";
    }
}

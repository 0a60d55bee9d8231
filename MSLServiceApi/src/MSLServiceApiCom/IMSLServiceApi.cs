/*
 * COM interface for the three service operations; its Guid fixes the interface id, and the
 * implementation splits delimited strings on vertical tab.
 */
using System;

namespace MSLServiceApiCom
{
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [global::System.Runtime.InteropServices.GuidAttribute("DB5E4D58-CB80-419D-A16C-0A163E2A2F53")]
    public interface IMSLServiceApi
    {
        bool IsServiceAvailable(string server);
        bool ShowUI(string server, string formName, string delimitedArgs, IntPtr iconHandle, uint backgroundColor);
        string Call(string server, string method, string delimitedArgs);
    }
}

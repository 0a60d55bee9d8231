/*
 * Builds one MfcAppAdapter around the main form, registers it with BaseLegacyCallee and gives the
 * main form to BaseLegacyObjectCreator. Later calls return the same stored adapter; if setup
 * throws, null is returned.
 */
using System;
using Welnenix.Legacy;
using System.Windows.Forms;
using ValleRia;
using ValleRia.LegacyForms;

namespace ValleRia.LegacyFiber
{
    /// <summary>
    /// this class is the adapter between legacy codes and .NET 2008 codes
    /// </summary>
    public static class LegacyDLLoader
    {
        private static WelnenixMainForm _MainFrm   = null;
        private static MfcAppAdapter _MFCAdapter = null;

        public static MfcAppAdapter LoadMFCAppAdaper(WelnenixMainForm MainForm)
        {
            // Setup runs only while both fields are still null; otherwise the argument is ignored.
            if (_MainFrm == null && _MFCAdapter == null)
            {
                _MainFrm = MainForm;
                try
                {
                    _MFCAdapter = new MfcAppAdapter(MainForm);
                    BaseLegacyCallee.AssignAll(_MFCAdapter);
                    BaseLegacyObjectCreator.AssignCreator(MainForm);
                }
                catch (Exception )
                {
                    return null;
                }
            }
            return _MFCAdapter;
        }
    }
}

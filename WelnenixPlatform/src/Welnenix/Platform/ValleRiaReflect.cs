/*
 * Routes message boxes, the progress dialog and named dialogs to public static methods of a UI
 * type found by name at run time. Each call looks up the type and an exact-signature method
 * afresh, and runs a local fallback when either is missing. Named dialogs go through the delegate
 * registered in ValleRiaCallback. If nothing is registered yet, the UI type's static constructor
 * is run first.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Welnenix.Platform.Delegates;

namespace Welnenix.Platform
{
    /// <summary>
    /// Lets the data layer and reports reach the UI assembly's ValleRia.Forms.FrmCreator (message
    /// boxes, progress dialog, named dialogs) by reflection. Without the UI assembly messages go to
    /// the application log and a progress task runs on the calling thread.
    /// </summary>
    public static class ValleRiaReflect
    {
        private const string FRM_CREATOR = "ValleRia.Forms.FrmCreator";

        private static Type FrmCreator
        {
            get
            {
                // Tries the assembly-qualified name first, then scans every assembly already
                // loaded into the domain.
                Type t = Type.GetType(FRM_CREATOR + ", ValleRia", false);
                if (t != null)
                    return t;
                return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(FRM_CREATOR, false)).FirstOrDefault(x => x != null);
            }
        }

        private static object Call(string method, Type[] types, object[] args, Func<object> fallback)
        {
            Type t = FrmCreator;
            // Parameter types must match exactly; a method with any other signature counts as
            // missing, and the fallback runs.
            MethodInfo mi = t == null ? null : t.GetMethod(method, BindingFlags.Public | BindingFlags.Static, null, types, null);
            if (mi == null)
                return fallback();
            try
            {
                return mi.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the exception that the invoked method itself threw, instead of the
                // reflection wrapper around it.
                throw e.InnerException;
            }
        }

        private static DialogResult Message(string method, string title, string text)
        {
            // Without the UI, the message is logged as an application error and the call returns
            // OK.
            return (DialogResult)Call(method, new[] { typeof(string), typeof(string) }, new object[] { title, text }, () =>
            {
                WelnenixLogging.Log_ApplicationError(title + ": " + text);
                return DialogResult.OK;
            });
        }

        public static DialogResult ShowMessageBoxError(string title, string text) { return Message("ShowMessageBoxError", title, text); }
        public static DialogResult ShowMessageBoxInfo(string title, string text) { return Message("ShowMessageBoxInfo", title, text); }
        public static DialogResult ShowMessageBoxWarning(string title, string text) { return Message("ShowMessageBoxWarning", title, text); }

        public static DialogResult ShowMessageBoxCustom(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The fallback logs like the other boxes but returns None instead of OK.
            return (DialogResult)Call("ShowMessageBoxCustom", new[] { typeof(string), typeof(string), typeof(MessageBoxButtons), typeof(MessageBoxIcon) },
                new object[] { title, text, buttons, icon }, () =>
                {
                    WelnenixLogging.Log_ApplicationError(title + ": " + text);
                    return DialogResult.None;
                });
        }

        public static DialogResult ShowProgress(bool bEnableUserCancel, bool bEnableThreadCancel, string title, int nMin, int nMax,
            Intermediator task, CalledUponClosed closeCall = null)
        {
            return (DialogResult)Call("ShowProgressDialog",
                new[] { typeof(bool), typeof(bool), typeof(string), typeof(int), typeof(int), typeof(Intermediator), typeof(CalledUponClosed) },
                new object[] { bEnableUserCancel, bEnableThreadCancel, title, nMin, nMax, task, closeCall }, () =>
                {
                    // Without the dialog, the task runs synchronously on this thread with an
                    // intermediator that has no controls. Only the cancel flag the task may set
                    // reaches closeCall.
                    var progress = new ProgressBar_Intermediator(null, null);
                    DialogResult result = task(ref progress);
                    if (closeCall != null)
                        closeCall(progress.UserCancelled, result);
                    return result;
                });
        }

        /// <summary>Opens a dialog by its CSharp_Dialogs name through ValleRiaCallback; arg goes in and comes back.</summary>
        public static DialogResult LaunchDialog(string dialogName, ref object arg)
        {
            // Running the class constructor lets the UI type register the delegate there. The
            // runtime runs a type's class constructor at most once, so repeated calls cost nothing
            // further.
            if (ValleRiaCallback.CreateNShowDialog_Method == null && FrmCreator != null)
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(FrmCreator.TypeHandle);
            if (ValleRiaCallback.CreateNShowDialog_Method == null)
                return DialogResult.None;
            DialogResult result;
            // The delegate's text is parsed as a DialogResult name, and null or unparsable text
            // gives None. arg is passed by reference, so the dialog's changes to it come back to
            // the caller.
            return Enum.TryParse(ValleRiaCallback.CreateNShowDialog_Method(dialogName, ref arg), out result) ? result : DialogResult.None;
        }
    }
}

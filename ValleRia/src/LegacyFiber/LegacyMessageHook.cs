/*
 * Installs an application-wide WinForms message filter that looks at keyboard messages and the
 * numeric message range 512–526, and decides for each one whether to swallow it (true), let
 * WinForms dispatch it (false), or pass it on to the legacy Welnenix windows. PreFilterMessage is
 * the only entry point. It gives the legacy splash screen the first look, then filters by message
 * type, lock state and target window, and resolves the active MDI child's ViewCtrl. Keystrokes
 * then go to the ribbon as synthesized SendInput events, or to dialog bars, dock bars, date
 * pop-ups or legacy child windows. Two Alt-related flags, each stamped with Environment.TickCount,
 * expire after 250 ms, and a 150 ms timer restores a minimized active MDI child after Ctrl+Tab
 * ends.
 */
using System;

using ValleRia.Main;
using ValleRia.RibbonSpec;
using Welnenix.Platform;
using ValleRia.LegacyForms;
using Welnenix.Legacy;
using System.Windows.Forms;
using ValleRia.CalendarSpec;
using WelnenixCallback;

using WM = Welnenix.Platform.Win32.WM;
using VK = Welnenix.Platform.Win32.VK;

namespace ValleRia.LegacyFiber
{
   public class LegacyMessageHook:  IMessageFilter
   {
      /// <summary>
      /// Age in milliseconds after which both Alt flags count as stale. PreFilterMessage compares
      /// it with TickCount differences, so a flag set at tick 10000 is cleared by the first
      /// relevant message at tick 10250 or later.
      /// </summary>
      private const int DROP_DOWN_MIN_TIME_DELAY = 250;
      /// <summary>
      /// Filled once by the constructor and scanned linearly by DoWeCareAboutThisMessage.
      /// </summary>
      private WM[] _MessagesWeCareAbout;
      /// <summary>
      /// Set when an Alt+key SYSKEYDOWN or SYSCHAR has been forwarded to the legacy focused window.
      /// While it is set, releasing Alt does not inject F10 into the main form.
      /// </summary>
      private bool _AltKeyWasSendToLegacy;
      private int  _AltKeyWasSendToLegacyTimeBegin;
      /// <summary>
      /// Set when Alt+Space or Alt+F4 has just been re-injected. Until it expires, messages that
      /// reach the expiry check return false, so the injected keystrokes pass through instead of
      /// being intercepted again.
      /// </summary>
      private bool _TryingToProccessAlt;
      private int _TryingToProccessAltTimeBegin;
      
      private const int CONTROL_TAB_TIMER_INTERVAL = 150;
      private const int SW_RESTORE = 9;
      /// <summary>
      /// Started only when Ctrl is released after a Ctrl+Tab, and stopped by its own tick handler,
      /// so it fires once per start.
      /// </summary>
      private Timer m_ControlTabTimer;
      /// <summary>
      /// Set on Ctrl+Tab while the ribbon lacks focus, and consumed by the next Ctrl key-up.
      /// </summary>
      private bool _bControlTabOccured;

      /// <summary>
      /// Registering with Application routes every message pumped by this thread's WinForms loop
      /// through PreFilterMessage. That can only happen once control returns to the loop, so
      /// creating the timer after registration is fine.
      /// </summary>
      public LegacyMessageHook()
      {
         InitializeMessageStateFlags();
         AddMessagesWeCareAboutToArr();
         Application.AddMessageFilter(this);

         InitializeControlTabTimer();
      }
      /// <summary>
      /// Unregisters the filter if the instance is finalized.
      /// </summary>
      ~LegacyMessageHook()
      {
         Application.RemoveMessageFilter(this);
      }
      private void AddMessagesWeCareAboutToArr()
      {
         _MessagesWeCareAbout = new WM[] 
         { 
            WM.KEYDOWN, 
            WM.KEYUP, 
            WM.SYSKEYDOWN,
            WM.SYSKEYUP,
            WM.SYSCHAR
         };
      }

      /// <summary>
      /// Returns true for the five keyboard types in _MessagesWeCareAbout or for any Msg from 512
      /// to 526 inclusive. Everything else makes PreFilterMessage return false right away.
      /// </summary>
      private bool DoWeCareAboutThisMessage(ref Message m)
      {
         WM wm = Win32.CastMessageToWM(m);

         for (int i = 0; i < _MessagesWeCareAbout.Length; i++)
         {
            if (_MessagesWeCareAbout[i] == wm)
               return true;
         }

         // I got these numbers from MS web site
         if (m.Msg >= 512 && m.Msg <= 526)
            return true;

         return false;
      }
      private void InitializeMessageStateFlags()
      {
         _AltKeyWasSendToLegacy = false;
         _TryingToProccessAlt = false;
         _TryingToProccessAltTimeBegin = 0;
         _AltKeyWasSendToLegacyTimeBegin = 0;
      }

      /// <summary>
      /// These modifier properties read the key state through Win32_WrapperFunc.IsKeyPressed each
      /// time they are read, and nothing is cached.
      /// </summary>
      private bool IsControlHeldDown
      {
         get
         {
            return Win32_WrapperFunc.IsKeyPressed(VK.CONTROL);
         }
      }
      private bool IsShiftHeldDown
      {
         get
         {
            return Win32_WrapperFunc.IsKeyPressed(VK.SHIFT);
         }
      }
      private bool IsAltHeldDown
      {
         get
         {
            return Win32_WrapperFunc.IsKeyPressed(VK.MENU);
         }
      }
      /// <summary>
      /// When the legacy side reports a locked screen, every message of interest goes back to
      /// WinForms unchanged.
      /// </summary>
      private bool IsWelnenixLocked
      {
         get
         {
            return CallIntoLegacyWelnenix.IsScreenLocked();
         }
      }
      private bool CtrlTabOccured
      {
         get
         {
            return _bControlTabOccured;
         }
         set
         {
            _bControlTabOccured = value;
         }
      }

      #region Control Tab Timer Management

      /// <summary>
      /// The interval is 150 ms, and the tick handler is attached once here.
      /// </summary>
      private void InitializeControlTabTimer()
      {
         m_ControlTabTimer = new Timer();
         m_ControlTabTimer.Interval = CONTROL_TAB_TIMER_INTERVAL;
         m_ControlTabTimer.Tick += new EventHandler(m_ControlTabTimer_Tick);
      }
      /// <summary>
      /// If the active MDI child is minimized, it is restored with ShowWindow and SW_RESTORE. The
      /// timer is stopped whether or not a child exists.
      /// </summary>
      private void m_ControlTabTimer_Tick(object sender, EventArgs e)
      {
         if(Global.MainForm.ActiveMdiChild != null)
         {
            if (Global.MainForm.ActiveMdiChild.WindowState == FormWindowState.Minimized)
            {
               Win32Functions.ShowWindow(Global.MainForm.ActiveMdiChild.Handle, SW_RESTORE);
            }
         }
         StopControlTabTimer();
      }
      private void StartControlTabTimer()
      {
         m_ControlTabTimer.Start();
      }
      private void StopControlTabTimer()
      {
         m_ControlTabTimer.Stop();
      }
      #endregion
      
      #region Ribbon SetupFunctions
      /// <summary>
      /// Reads the property by reflection, case-insensitive and of any visibility. If GetProperty
      /// finds nothing it returns null, the GetValue call then throws, and the catch turns that, or
      /// a failed cast, into false.
      /// </summary>
      private bool AreKeyTipsShown
      {
         get
         {
            try
            {
               return (bool)Global.InfragisticSpec.RibbonToolBar.GetType().GetProperty("AreKeyTipsShown",
                  System.Reflection.BindingFlags.IgnoreCase |
                  System.Reflection.BindingFlags.Instance |
                  System.Reflection.BindingFlags.Static |
                  System.Reflection.BindingFlags.Public |
                  System.Reflection.BindingFlags.NonPublic).GetValue(Global.InfragisticSpec.RibbonToolBar, null);
            }
            catch (Exception)
            {

            }
            return false;
         }
      }
      /// <summary>
      /// Uses the same reflection lookup. The result is true when ObjectWithFocus is non-null, and
      /// any failure yields false.
      /// </summary>
      private bool DoesRibbonToolBarHaveFocus
      {
         get
         {
            try
            {
               return Global.InfragisticSpec.RibbonToolBar.GetType().GetProperty("ObjectWithFocus",
                  System.Reflection.BindingFlags.IgnoreCase |
                  System.Reflection.BindingFlags.Instance |
                  System.Reflection.BindingFlags.Static |
                  System.Reflection.BindingFlags.Public |
                  System.Reflection.BindingFlags.NonPublic).GetValue(Global.InfragisticSpec.RibbonToolBar, null) != null;
            }
            catch (Exception)
            {

            }
            return false;
         }
      }
      /// <summary>
      /// Acts only when the active child is a BaseLegacyFrm. It calls MouseClickActivate on that
      /// form so focus moves back to the legacy view before a Tab is injected, and does nothing
      /// otherwise.
      /// </summary>
      private void ResetRibbonToolBarFocus()
      {
         if (Global.MainForm.ActiveMdiChild != null &&
            Global.MainForm.ActiveMdiChild is BaseLegacyFrm )
         {
            ((BaseLegacyFrm)Global.MainForm.ActiveMdiChild).MouseClickActivate();
         }
      }
      #endregion

      #region Key Injection

      /// <summary>
      /// Each injection helper brings the target window forward, gives it focus, fills a keyboard
      /// INPUT record with zero scan code, time and extra info, and calls SendInput. The injected
      /// events then return through the message loop and therefore through this filter.
      /// </summary>
      private void SendF10KeyToRibbon()
      {
         Win32Functions.SetForegroundWindow(Global.MainForm.Handle);
         Win32Functions.SetFocus(Global.MainForm.Handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;

         // dwFlags 0 is key-down, and the second call sets KEY_UP, so the pair is one complete F10
         // press.
         i.ki.wVk = (int)VK.F10;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

         i.ki.dwFlags = (uint)Win32.KeyStroke.KEY_UP;
         i.ki.wVk = (int)VK.F10;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));
      }
      /// <summary>
      /// Both SendInput calls keep dwFlags at 0, so Alt and Space go out only as key-down events
      /// aimed at the main form.
      /// </summary>
      private void SendAltSpaceKeyToRibbon()
      {
         Win32Functions.SetForegroundWindow(Global.MainForm.Handle);
         Win32Functions.SetFocus(Global.MainForm.Handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;

         i.ki.wVk = (int)VK.MENU;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

         i.ki.wVk = (int)VK.SPACE;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));
      }
      /// <summary>
      /// Sends Alt then minus to the given handle, both as key-down events.
      /// </summary>
      private void SendAltHyphenToHandle(IntPtr handle)
      {
         Win32Functions.SetForegroundWindow(handle);
         Win32Functions.SetFocus(handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;

         i.ki.wVk = (int)VK.MENU;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

         i.ki.wVk = (int)VK.OEM_MINUS;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));
      }
      /// <summary>
      /// Sends Alt then F4 to the main form, both as key-down events.
      /// </summary>
      private void SendAltF4KeyToRibbon()
      {
         Win32Functions.SetForegroundWindow(Global.MainForm.Handle);
         Win32Functions.SetFocus(Global.MainForm.Handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;

         i.ki.wVk = (int)VK.MENU;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

         i.ki.wVk = (int)VK.F4;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));
      }
      /// <summary>
      /// Does nothing when no MDI child is active. Otherwise a single Tab key-down goes to that
      /// child.
      /// </summary>
      private void SendTabToActiveMdiWindow()
      {
         if (Global.MainForm.ActiveMdiChild == null)
            return;

         Win32Functions.SetForegroundWindow(Global.MainForm.ActiveMdiChild.Handle);
         Win32Functions.SetFocus(Global.MainForm.ActiveMdiChild.Handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;
         
         
         i.ki.wVk = (int)VK.TAB;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

      }
      /// <summary>
      /// Sends a full F1 press, down then up, to the given handle. PreFilterMessage uses it to
      /// redirect F1 from a dock bar to the scheduler window.
      /// </summary>
      private void SendF1KeyToHandle(IntPtr handle)
      {
         Win32Functions.SetForegroundWindow(handle);
         Win32Functions.SetFocus(handle);

         INPUT i = new INPUT();
         i.type = (uint)SendInputMouseInputType.INPUT_KEYBOARD;
         i.ki.wScan = 0;
         i.ki.time = 0;
         i.ki.dwFlags = 0;
         i.ki.dwExtraInfo = 0;

         i.ki.wVk = (int)VK.F1;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

         i.ki.dwFlags = (uint)Win32.KeyStroke.KEY_UP;
         i.ki.wVk = (int)VK.F1;
         Win32Functions.SendInput(1, ref i, System.Runtime.InteropServices.Marshal.SizeOf(i));

      }
      #endregion
      #region Dock Bar Stuff

      /// <summary>
      /// True when the view control recognizes the message as belonging to either the calendar dock
      /// panel or the appointment details dock panel.
      /// </summary>
      private bool IsDockBarMessage(ref Message m, ViewCtrl viewctrl)
      {
         if ((viewctrl.IsDockBarMessage(ref m, Global.CalendarSpec.CalendarDockPanel) ||
             viewctrl.IsDockBarMessage(ref m, Global.CalendarSpec.AppointmentDetailsDockPanel)))
         {
            return true;
         }

         return false;
      }
      #endregion
      #region Legacy Hot Keys

      /// <summary>
      /// Looks up the key plus the currently held modifiers in the ribbon's HotKeys. Combinations
      /// with no Shortcut member become Shortcut.None before the lookup.
      /// </summary>
      private bool IsCSharpHotKey(VK key)
      {
         Shortcut s =  ConvertPossibleKeyAndStateToShortcut(key);
         return Global.RibbonSpec.HotKeys.Contains(s);
      }
      /// <summary>
      /// Control, F2–F9, F11, F12 and Escape always count. Any other key counts only while Ctrl is
      /// held, so a plain Tab, F1 or F10 does not.
      /// </summary>
      private bool IsLegacyHotKey(VK key)
      {
         if(key == VK.CONTROL ||
            key == VK.F2 ||
            key == VK.F3 ||
            key == VK.F4 ||
            key == VK.F5 ||
            key == VK.F6 ||
            key == VK.F7 ||
            key == VK.F8 ||
            key == VK.F9 ||
            key == VK.F11||
            key == VK.F12||
            key == VK.ESCAPE)
         {
            return true;
         }
         else if(IsControlHeldDown)
            return true;
         
         return false;
      }
      /// <summary>
      /// Targets the dialog window when the view has one, and the view window otherwise. The legacy
      /// call's result becomes the filter's handled result.
      /// </summary>
      private bool SendLegacyHotKeyToViewOrDialog(ref Message m, ViewCtrl viewCtrl)
      {
         if (viewCtrl.GetDialogHandle() != IntPtr.Zero)
         {
            return CallIntoLegacyWelnenix.SendHookMessageToSpecificWindow(((IntPtr)viewCtrl.GetDialogHandle()).ToInt32(),
               m.Msg,
               m.WParam.ToInt32(),
               m.LParam.ToInt32());
         }
         else
         {
            return CallIntoLegacyWelnenix.SendHookMessageToSpecificWindow(((IntPtr)viewCtrl.GetViewHandle()).ToInt32(),
               m.Msg,
               m.WParam.ToInt32(),
               m.LParam.ToInt32());
         }
      }
      #endregion

      /// <summary>
      /// Returning true swallows the message and returning false lets WinForms dispatch it. The
      /// splash, type, lock and main-window checks run in that order before anything uses the
      /// active child.
      /// </summary>
      bool IMessageFilter.PreFilterMessage(ref Message m)
      {
         // The splash screen sees every message, including those outside the set this filter cares
         // about.
         if (CallIntoLegacyWelnenix.SendSplashScreenMessage(m.HWnd.ToInt32(), m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32()) == true)
            return true;

         if (DoWeCareAboutThisMessage(ref m) == false)
            return false;

         if (IsWelnenixLocked == true)
            return false;

         if(m.HWnd == Global.LegacyMainFormWnd) // send main welnenix.exe window up the C# message chain
            return true;

         WM wm = Win32.CastMessageToWM(m);
         // This is the same numeric range DoWeCareAboutThisMessage accepts. Anything else that got
         // this far is one of the five keyboard types.
         bool IsMouseMessage = (int)wm >= 512 && (int)wm <= 526;

         bool IsChildValid = false;
         ViewCtrl viewCtrl = null;

         // viewCtrl is resolved only when a child is active. IsChildValid guards every later use
         // of viewCtrl.
         if (Global.MainForm.ActiveMdiChild != null)
         {
            viewCtrl = BaseLegacyFunctions.GetViewCtrl(Global.MainForm.ActiveMdiChild);
            IsChildValid = (viewCtrl != null);
         }
         // Preview views are excluded so they still receive keys. Mouse messages are excluded
         // because they are handled just below.
         if (IsChildValid && 
            m.HWnd == viewCtrl.Handle && 
            viewCtrl.IsSharpPreviewView() == false &&
            !IsMouseMessage)
         {
            return true; // prevent the c# window from processing the keystrokes.  
         }
         bool IsSharpPreviewView = IsChildValid &&
                                   m.HWnd == viewCtrl.Handle &&
                                   viewCtrl.IsSharpPreviewView() == true;

         // The view is told about mouse messages on its view control or dialog bars, but false is
         // always returned, so WinForms still delivers every mouse message.
         if (IsMouseMessage)
         {
            if (IsChildValid)
            {
               if (viewCtrl.IsViewCtrlMessage(ref m) ||
                     viewCtrl.IsDialogBarMessage(ref m))
               {
                  viewCtrl.MouseEventOccured(ref m);
               }
            }
            return false;
         }

         // This reads the current F7 state rather than the message's key, so it runs for any
         // keyboard message that arrives while F7 is down.
         if (Win32_WrapperFunc.IsKeyPressed(VK.F7))
         {
            LytecMainActions.ShowDefaultCredentialDialogIfNeeded(true);
         }

         // Takes the low 16 bits of WParam as the virtual key. For SYSCHAR this value is a
         // character code but is cast the same way.
         VK key = (VK)((UInt16)(int)m.WParam);

         // Releasing Ctrl after a Ctrl+Tab clears the flag and starts the timer. Ctrl released at
         // time T restores a minimized active child at about T+150 ms.
         if (wm == WM.KEYUP && key == VK.CONTROL && CtrlTabOccured)
         {
            CtrlTabOccured = false;
            StartControlTabTimer();
         }

         switch (wm)
         {
            case WM.KEYDOWN:
            case WM.KEYUP:
               // If Ctrl+Tab arrives while the ribbon has focus, focus returns to the legacy
               // child, a Tab is injected and the original is swallowed. Otherwise the occurrence
               // is recorded and WinForms handles the key. A Tab without Ctrl reaches the break
               // and continues.
               if (key == VK.TAB)
               {
                  if (IsControlHeldDown)
                  {
                     if (DoesRibbonToolBarHaveFocus)
                     {
                        ResetRibbonToolBarFocus();
                        SendTabToActiveMdiWindow();
                        return true;
                     }
                     else
                     {
                        CtrlTabOccured = true;
                     }
                     return false;
                  }
               }
               else if (key == VK.F1)
               {
                  // F1 inside a dock bar is redirected to the scheduler when one exists. In every
                  // other case F1 returns false here, so it never reaches the legacy routing
                  // below.
                  bool IsMsgInDockBar = (IsChildValid ?
                           IsDockBarMessage(ref m, viewCtrl) : false);
                  if (IsMsgInDockBar)
                  {
                     IntPtr hScheduler = ((IntPtr)CallIntoLegacyWelnenix.GetHandleToActiveSchedulerInstance());
                     if (hScheduler != IntPtr.Zero)
                     {
                        SendF1KeyToHandle(hScheduler);
                        return true;
                     }
                  }
                  return false;
               }
               break;
            case WM.SYSKEYDOWN:
            case WM.SYSKEYUP:
               {
                  // F10 arriving as a system key always goes straight to WinForms.
                  if (key == VK.F10)
                  {
                     return false; 
                  }
                  else if(key == VK.SPACE)
                  {
                     // The _TryingToProccessAlt guard stops re-entry. When the injected Alt+Space
                     // comes back within 250 ms it falls through to the expiry check, which
                     // returns false for it.
                     if (!_TryingToProccessAlt && IsAltHeldDown &&
                        !IsSharpPreviewView)
                     {
                        _TryingToProccessAlt = true;
                        _TryingToProccessAltTimeBegin = System.Environment.TickCount;
                        SendAltSpaceKeyToRibbon();
                        return true;
                     }
                  }
                  else if (key == VK.F4 && wm == WM.SYSKEYDOWN)
                  {
                     // Applies only on key-down and, unlike Alt+Space, does not exclude preview
                     // views.
                     if (!_TryingToProccessAlt && IsAltHeldDown)
                     {
                        _TryingToProccessAlt = true;
                        _TryingToProccessAltTimeBegin = System.Environment.TickCount;
                        SendAltF4KeyToRibbon();
                        return true;
                     }
                  }
                  break;
               }
         }
         // The int subtraction runs unchecked, so it stays correct when TickCount wraps. With the
         // flag set at 5000, a message at 5100 gives a difference of 100 and returns false, while
         // one at 5260 clears the flag and processing continues.
         if (_TryingToProccessAlt &&
            (System.Environment.TickCount - _TryingToProccessAltTimeBegin) >= DROP_DOWN_MIN_TIME_DELAY)
         {
            
            _TryingToProccessAlt = false;
         }
         else if (_TryingToProccessAlt)
         {
            return false;
         }

         if (wm == WM.KEYDOWN)
         {
            if (key == VK.F4)
            {
               

               if (IsControlHeldDown && Global.MainForm.ActiveMdiChild != null)
               {
                  // remove the express mode, we don't want to bring up open files
                  // instead si close the child window
                  Global.MainForm.ActiveMdiChild.Close();
                  return true;
               }
            }
            else if(key == VK.F6)
            {
               // Ctrl+F6 activates the next MDI child in MdiChildren order, wrapping from the last
               // to the first, and is swallowed even when no switch happens.
               if (IsControlHeldDown && Global.MainForm.ActiveMdiChild != null)
               {
                  Form childForm = Global.MainForm.ActiveMdiChild;
                  int childFormCount = Global.MainForm.MdiChildren.Length;

                  // don't do anything if we have 0, or 1 child form
                  if (childFormCount > 1)
                  {
                     // With three children and the active one at index 2, the second branch
                     // activates index 0. At index 0, the first branch activates index 1.
                     for (int cf = 0; cf < childFormCount; cf++)
                     {
                        //otherwise search... if the child window is found, switch to the next window
                        if (Global.MainForm.MdiChildren[cf] == childForm &&
                           cf < childFormCount - 1)
                        {
                           Global.MainForm.MdiChildren[++cf].Activate();
                           break;
                        }
                        else if (Global.MainForm.MdiChildren[cf] == childForm &&
                           cf == childFormCount - 1)
                        {
                           Global.MainForm.MdiChildren[0].Activate();
                           break;
                        }
                     }
                  }
                  return true; // we don't want to pass this message onto Welnenix.exe
               }
            }
         }   
         // While ribbon key tips are shown or the ribbon has focus, the ribbon gets the keys, and
         // both the legacy routing and the Alt handling below are skipped.
         if(AreKeyTipsShown || DoesRibbonToolBarHaveFocus)
            return false; 

         #region LEGACY PUSH DOWN
         // Key-down and key-up messages are routed to the first target that matches, in this
         // order: dialog window, dialog bar, cross-tabbing Tab, dock bar, date pop-up, legacy
         // child window. A message that matches none returns false.
         if (wm == WM.KEYDOWN || wm == WM.KEYUP)
         {
            bool IsHandled = false;

            if (IsChildValid == false)
               return false;

            else if (viewCtrl.GetDialogHandle() == m.HWnd)
            {
               // Keys already addressed to the dialog window are swallowed without being
               // forwarded.
               IsHandled = true;
            }
            else if(viewCtrl.HasDialogBars() ==true && 
                    viewCtrl.IsDialogBarMessage(ref m) == true)
            {
               // Ribbon hotkeys are left to WinForms and legacy hotkeys are forwarded. Control
               // counts as handled whatever the legacy call returns. Anything still unhandled gets
               // dialog-bar preprocessing.
               if (IsCSharpHotKey(key))
               {
                  return false;
               }
               else if (IsLegacyHotKey(key))
               {
                  IsHandled = SendLegacyHotKeyToViewOrDialog (ref m, viewCtrl);
                  if (key == VK.CONTROL)
                     IsHandled = true;
               }

               if (IsHandled == false)
                  IsHandled = viewCtrl.PreProcessDialogBarMessage(ref m);
            }
            else if (viewCtrl.IsViewCtrlMessage(ref m) &&
                     viewCtrl.HasDialogBars() == true &&
                     FormObjectCreator.DoesFormSupportCrossTabbing(Global.MainForm.ActiveMdiChild) == true &&
                     key == VK.TAB)
            {
               IsHandled = viewCtrl.PreProcessDialogBarMessage(ref m);
            }
            else if (IsDockBarMessage(ref m, viewCtrl))
            {
               // Follows the same hotkey order as the dialog bar branch, but falls back to
               // dock-bar preprocessing.
               if (IsCSharpHotKey(key))
               {
                  return false;
               }
               else if (IsLegacyHotKey(key))
               {
                  IsHandled =  SendLegacyHotKeyToViewOrDialog(ref m, viewCtrl);
                  if(key == VK.CONTROL)
                     IsHandled = true;
               }

               if (IsHandled == false)
                  IsHandled = viewCtrl.PreProcessDockBarMessage(ref m);
            }
            else if (viewCtrl.IsDateCtrlPopUpMessage(ref m))
            {
               IsHandled = viewCtrl.PreProcessDateCtrlPopUpMessage(ref m);
            }
            else if(CallIntoLegacyWelnenix.IsWindowAChildWindowOf(Global.MainForm.ActiveMdiChild.Handle.ToInt32(),
               m.HWnd.ToInt32()))
            {
               IsHandled = CallIntoLegacyWelnenix.SendHookMessageToFocusedWindow((int)wm,
                  m.WParam.ToInt32(),
                  m.LParam.ToInt32());
            }
            return IsHandled;
         }
         #endregion

         // Alt key fun stuff.  The following  code is from the old legacy welnenix.exe winodws
         // CWnd::OnSysCommand.  Basically we want to make sure that VK_MENU only triggers a SC_KEYMENU event if the
         // user pressed and released the alt button without pressing any other key.
         // if they press the alt key then "A", the menu shouldn't appear.  They
         // can still have a menu drop down by pressing the alt key, releasing it, then
         // pressing the A button

         if (_AltKeyWasSendToLegacy &&
            (System.Environment.TickCount - _AltKeyWasSendToLegacyTimeBegin) >= DROP_DOWN_MIN_TIME_DELAY)
         {
            _AltKeyWasSendToLegacy = false;
         }
         switch (wm)
         {
            // Alt down, A pressed (which forwards and sets the flag), and Alt released within 250
            // ms gives no F10. If the release comes later, the flag has already expired and F10 is
            // injected. Every SYSKEYUP is swallowed and the flag is cleared.
            case WM.SYSKEYUP:
               if (key == VK.MENU)
               {
                  if (!_AltKeyWasSendToLegacy)
                  {
                     if (!(IsChildValid && viewCtrl.IsDateCtrlPopUpMessage(ref m)))
                     {
                        SendF10KeyToRibbon();
                     }
                  }
               }
               _AltKeyWasSendToLegacy = false;
               return true;

            // A non-Alt system key pressed with Alt held is forwarded to the legacy focused window
            // when a child is valid. Every SYSKEYDOWN that reaches this point is swallowed.
            case WM.SYSKEYDOWN:
               if (key != VK.MENU)
               {
                  if (IsAltHeldDown)
                  {
                     if (IsChildValid)
                     {
                        CallIntoLegacyWelnenix.SendAfxMessageToFocusedWindow((int)wm,
                           m.WParam.ToInt32(),
                           m.LParam.ToInt32());
                        _AltKeyWasSendToLegacyTimeBegin = System.Environment.TickCount;
                        _AltKeyWasSendToLegacy = true;
                     }
                     return true;
                  }
               }
               return true;

            // TimeOutSendToLegacy records when the forward started.
            case WM.SYSCHAR:
               int TimeOutSendToLegacy = 0;

               if (IsChildValid &&
                  IsAltHeldDown)
               {
                  TimeOutSendToLegacy = System.Environment.TickCount;
                  CallIntoLegacyWelnenix.SendAfxMessageToFocusedWindow((int)wm,
                     m.WParam.ToInt32(),
                     m.LParam.ToInt32());
                  _AltKeyWasSendToLegacyTimeBegin = System.Environment.TickCount;
                  _AltKeyWasSendToLegacy = true;
               }
               // After a forward, this difference measures only how long the legacy call took, so
               // the flag is cleared only if that call took 250 ms or more.
               if (System.Environment.TickCount - TimeOutSendToLegacy >= LegacyMessageHook.DROP_DOWN_MIN_TIME_DELAY)
               {
                  _AltKeyWasSendToLegacy = false;
               }

               return true;

            default:
               break;
         }
         return false;
      }

      /// <summary>
      /// Builds a Shortcut enum name from a modifier prefix and the Keys name. Ctrl held with F5
      /// gives "CtrlF5" and parses to Shortcut.CtrlF5.
      /// </summary>
      private Shortcut ConvertPossibleKeyAndStateToShortcut(VK key)
      {
         string s = "";

         // Alt is checked only when neither Ctrl nor Shift is held, so Ctrl+Alt+F5 yields
         // "CtrlF5". Both Ctrl and Shift give the "CtrlShift" prefix.
         if (IsShiftHeldDown && !IsControlHeldDown)
            s = "Shift";
         else if (IsControlHeldDown && !IsShiftHeldDown)
            s = "Ctrl";
         else if (IsControlHeldDown && IsShiftHeldDown)
            s = "CtrlShift";

         else if (IsAltHeldDown)
            s = "Alt";

         s += ((System.Windows.Forms.Keys)key).ToString();

         Shortcut shortcut = Shortcut.None;
         try
         {
            // A name that is not a Shortcut member makes Enum.Parse throw, and the result stays
            // Shortcut.None.
            shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), s);
         }
         catch (Exception) { }

         return shortcut;
      }

   }

}

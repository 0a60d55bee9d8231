/*
 * Runs a caller-supplied task on a background MTA thread behind a modal progress window and blocks
 * the caller until it ends. Load asks the Config delegate for the title, bar range and cancel
 * options. Shown starts a character spinner and the worker thread. The worker passes the
 * Intermediator delegate a ProgressBar_Intermediator built on the sub-task label and the progress
 * bar. Closing is refused until the task finishes, unless thread-cancel mode is on. On close the
 * task's result, or Cancel, becomes the DialogResult and is passed to CloseCall. A task exception
 * is rethrown from ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.Platform;
using Welnenix.Platform.Delegates;
using Timer = System.Windows.Forms.Timer;

namespace ValleRia.Forms
{
    public class ModalShowProgress : BaseFrmModal
    {
        public Welnenix.Platform.Delegates.ConfigureShowProgress Config 
        {
            set { _Config = value; }
        }
        public Welnenix.Platform.Delegates.Intermediator Intermediator
        {
             set{ _Intermediator = value;}
        }

        public Welnenix.Platform.Delegates.CalledUponClosed CloseCall
        {
            set { _Closecall = value; }
        }

        private ConfigureShowProgress _Config;
        private Intermediator _Intermediator;
        private CalledUponClosed _Closecall;

        Timer SpinWheelSequenceTimer = new Timer();
        /// <summary>
        /// Time in milliseconds between state changes of CharSpinWheel
        /// </summary>
        const int CHAR_SPIN_WHEEL_TIMER_INTERVAL = 250;
        int SpinWheelState = 0;
        string charsSpinWheelSequence = @"-\|/--\|/-";
        bool _AllowFormClose = false;
        bool _btnCancelClicked = false;
        System.Windows.Forms.DialogResult _DialogResult;
        System.Threading.Thread _SpawnedProgressThread = null;

        ProgressBar_Intermediator IntermediatorObject;
        Exception _TaskException;

        /// <summary>
        /// Hides the base ShowDialog, so the rethrow happens only when called through this type.
        /// ExceptionDispatchInfo keeps the task's original stack trace.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog(IWin32Window owner)
        {
            System.Windows.Forms.DialogResult result = base.ShowDialog(owner);
            if (_TaskException != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(_TaskException).Throw();
            return result;
        }

        public ModalShowProgress()
        {
            InitializeComponent();
        }

        public override string GetWindowName()
        {
            return "Show Progress";
        }

        public override bool GetAllowResize()
        {
            return false;
        }

        public override Size GetMinWidthNHeight()
        {
            return new Size(452, 139);
        }

        public override CSharpDialogStartPosition GetInitStartPosition()
        {
            return CSharpDialogStartPosition.centered;
        }

        /// <summary>
        /// True only when cancel is allowed but no intermediator is reported. Cancel then closes
        /// the window at once and the running thread is aborted on close.
        /// </summary>
        bool _bUseThreadCancel;

        private void OnLoad(object sender, EventArgs e)
        {
            if (_Config != null)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                bool IsIntermediatorAvailable = true;
                bool IsCancelAllowed = false;
                string lblTextHeading = "";
                int minimum = 0;
                int maximum = 0;
                // The delegate fills all five values by ref; the locals hold the defaults it may
                // leave unchanged.
                _Config(ref IsIntermediatorAvailable, ref IsCancelAllowed, ref lblTextHeading, ref minimum, ref maximum);

                this.Text = lblTextHeading + " - Progress";
                this.progressBar.Minimum = minimum;
                this.progressBar.Maximum = maximum;
                // Cancel is clickable if either the intermediator path or plain cancel is
                // available.
                this.btnCancel.Enabled = IsIntermediatorAvailable | IsCancelAllowed;
                if (IsCancelAllowed && !IsIntermediatorAvailable)
                {
                    _bUseThreadCancel = true;
                    _AllowFormClose = true;
                }
            }
            else
            {
                Close();
                return;
            }
        }

        private void OnShown(object sender, EventArgs e)
        {
            if (_Intermediator != null)
            {
                SpinWheelSequenceTimer.Interval = CHAR_SPIN_WHEEL_TIMER_INTERVAL;
                SpinWheelSequenceTimer.Tick += SpinWheelSequenceTimer_Tick;
                SpinWheelSequenceTimer.Start();
                MethodInvoker ThreadStarterProgressMthd = new MethodInvoker(ThreadStarterProgressStart);
                _SpawnedProgressThread = ThreadHelper.SpawnSimpleThreadMTA(ThreadStarterProgressMthd);
            }
            else
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// Cycles through the ten characters of the sequence at each 250 ms tick. For example,
        /// state 13 gives 13 % 10 = 3, which shows '/'.
        /// </summary>
        void SpinWheelSequenceTimer_Tick(object sender, EventArgs e)
        {
            int SpinIndex = SpinWheelState % charsSpinWheelSequence.Length;
            char CharToRotate = charsSpinWheelSequence[SpinIndex];
            this.lblCharSpinWheel.Text = CharToRotate.ToString();
            SpinWheelState++;
        }

        /// <summary>
        /// Flags cancellation on the object the task was given, and records the click so the dialog
        /// result becomes Cancel. Unless thread-cancel mode is on, the window stays open until the
        /// task returns.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            IntermediatorObject.UserCancelled = true;

            _btnCancelClicked = true;

            if (_bUseThreadCancel)
            {
                Close();
            }
        }

        /// <summary>
        /// Blocks every close, including Esc and the Cancel button's own DialogResult, until the
        /// worker or thread-cancel mode allows it.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_AllowFormClose)
            {
                SpinWheelSequenceTimer.Stop();
            }
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Aborts a worker that is still running, which happens in thread-cancel mode. The result
        /// is the task's return value unless Cancel was clicked.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            if (_SpawnedProgressThread != null)
            {
                if (_SpawnedProgressThread.IsAlive)
                    _SpawnedProgressThread.Abort();
            }

            if (_btnCancelClicked == false)
            {
                this.DialogResult = _DialogResult;
            }
            else
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            
            if(_Closecall != null ) 
                _Closecall(this.IntermediatorObject.UserCancelled, this.DialogResult );
        }


        /// <summary>
        /// Builds the intermediator on the worker thread before calling the task. _AllowFormClose
        /// is set before Close, or OnFormClosing would cancel it. Close is marshalled to the UI
        /// thread through Invoke.
        /// </summary>
        private void ThreadStarterProgressStart()
        {
            IntermediatorObject = new ProgressBar_Intermediator(this.lblSubTask, this.progressBar);
            // An exception of the task closes the window and is thrown again to the caller of ShowDialog.
            try { _DialogResult = _Intermediator(ref IntermediatorObject); }
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException)) { _TaskException = e; _DialogResult = System.Windows.Forms.DialogResult.Abort; }

            _AllowFormClose = true;
            if (InvokeRequired)
            {
                MethodInvoker CloseCall = new MethodInvoker(this.Close);
                this.Invoke(CloseCall);
            }
            else
                Close();
        }

        #region Windows Form Designer
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar;
        private Label lblSubTask;
        private Button btnCancel;
        private Label lblCharSpinWheel;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblSubTask = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCharSpinWheel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 25);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(419, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lblSubTask
            // 
            this.lblSubTask.AutoSize = true;
            this.lblSubTask.Location = new System.Drawing.Point(12, 63);
            this.lblSubTask.Name = "lblSubTask";
            this.lblSubTask.Size = new System.Drawing.Size(16, 13);
            this.lblSubTask.TabIndex = 3;
            this.lblSubTask.Text = "...";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(356, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblCharSpinWheel
            // 
            this.lblCharSpinWheel.AutoSize = true;
            this.lblCharSpinWheel.Location = new System.Drawing.Point(12, 86);
            this.lblCharSpinWheel.Name = "lblCharSpinWheel";
            this.lblCharSpinWheel.Size = new System.Drawing.Size(10, 13);
            this.lblCharSpinWheel.TabIndex = 5;
            this.lblCharSpinWheel.Text = "-";
            // 
            // ModalShowProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(436, 108);
            this.Controls.Add(this.lblCharSpinWheel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblSubTask);
            this.Controls.Add(this.progressBar);
            this.Name = "ModalShowProgress";
            this.Text = "Show Progress";
            this.Load += new System.EventHandler(this.OnLoad);
            this.Shown += new System.EventHandler(this.OnShown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}

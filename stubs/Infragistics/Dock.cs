// Stands in for the Infragistics WinForms controls: Infragistics.Win.UltraWinDock (dock manager and its
// panes). Each pane's control sits in a DockableWindow (with a caption bar and a close button) inside
// a WindowDockingArea docked in the host form; Show/Close hide or show those and raise the pane events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { DockedTop, DockedRight }
    public enum ChildPaneStyle { HorizontalSplit }
    public enum CaptionStyle { VisualStudio2008 }

    public class UltraDockManager : Component, ISupportInitialize
    {
        bool _enabled = true;
        public UltraDockManager(IContainer container) { container?.Add(this); }
        public List<DockAreaPane> DockAreas { get; } = new List<DockAreaPane>();
        public Control HostControl { get; set; }
        /// <summary>
        /// Stored only: no pin button is drawn and the caption bar is a plain panel, while the real
        /// manager draws pin buttons and captions in the chosen style.
        /// </summary>
        public bool ShowPinButton { get; set; }
        public CaptionStyle CaptionStyle { get; set; }
        public event PaneDisplayedEventHandler PaneDisplayed;
        public event PaneHiddenEventHandler PaneHidden;
        public void BeginInit() { }
        public void EndInit() { foreach (var p in ControlPanes) p.Attach(this); }
        public bool Enabled { get => _enabled; set { _enabled = value; foreach (var p in ControlPanes) p.Apply(); } }
        internal IEnumerable<DockableControlPane> ControlPanes => DockAreas.SelectMany(a => a.Panes).OfType<DockableControlPane>();
        public DockableControlPane PaneFromControl(Control control) => ControlPanes.FirstOrDefault(p => p.Control == control);
        public void HideAll() { foreach (var p in ControlPanes.ToList()) p.Close(); }
        internal void OnShown(DockableControlPane p) => PaneDisplayed?.Invoke(this, new PaneDisplayedEventArgs(p));
        internal void OnHidden(DockableControlPane p) => PaneHidden?.Invoke(this, new PaneHiddenEventArgs(p));
    }

    public class DockAreaPane
    {
        /// <summary>
        /// The id is dropped, and DockedBefore, Size and ChildPaneStyle are never read; the real
        /// manager uses these to identify, order, size and split its areas.
        /// </summary>
        public DockAreaPane(DockedLocation location, Guid id) { DockedLocation = location; }
        public DockedLocation DockedLocation { get; }
        public Guid DockedBefore { get; set; }
        public List<DockablePaneBase> Panes { get; } = new List<DockablePaneBase>();
        public Size Size { get; set; }
        public ChildPaneStyle ChildPaneStyle { get; set; }
    }

    public abstract class DockablePaneBase
    {
        public Size Size { get; set; }
        public string Text { get; set; }
    }

    public class PaneSettings
    {
        public DefaultableBoolean CanDisplayAsMdiChild { get; set; }
        public DefaultableBoolean AllowPin { get; set; }
    }

    public class DockableControlPane : DockablePaneBase
    {
        UltraDockManager _mgr;
        bool _shown = true;
        /// <summary>
        /// Every argument is ignored here; the real pane uses them for its id and its place among
        /// floating and docked parents.
        /// </summary>
        public DockableControlPane(Guid id, Guid floatingParent, int floatingIndex, Guid dockedParent, int dockedIndex) { }
        public Control Control { get; set; }
        public Rectangle OriginalControlBounds { get; set; }
        public PaneSettings Settings { get; } = new PaneSettings();
        DockableWindow Window => Control?.Parent as DockableWindow;

        internal void Attach(UltraDockManager mgr)
        {
            _mgr = mgr;
            var w = Window;
            if (w == null || w.Pane == this) return;
            w.Pane = this;
            w.Dock = DockStyle.Fill;
            Control.Dock = DockStyle.Fill;
            var bar = new Panel { Dock = DockStyle.Top, Height = 18, BackColor = SystemColors.InactiveCaption };
            var close = new Label { Text = "X", Dock = DockStyle.Right, Width = 18, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
            close.Click += (s, e) => Close();
            bar.Controls.Add(new Label { Text = Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            bar.Controls.Add(close);
            w.Controls.Add(bar);
        }

        internal void Apply()
        {
            var w = Window;
            if (w == null) return;
            w.Visible = _shown;
            w.Enabled = _mgr?.Enabled ?? true;
            if (w.Parent is WindowDockingArea a) a.Visible = a.Controls.OfType<DockableWindow>().Any(x => x.Pane?._shown ?? true);
        }

        public void Show() { if (_shown) return; _shown = true; Apply(); _mgr?.OnShown(this); }
        public void Close() { if (!_shown) return; _shown = false; Apply(); _mgr?.OnHidden(this); }
    }

    public delegate void PaneDisplayedEventHandler(object sender, PaneDisplayedEventArgs e);
    public class PaneDisplayedEventArgs : EventArgs
    {
        public PaneDisplayedEventArgs(DockableControlPane pane) { Pane = pane; }
        public DockableControlPane Pane { get; }
    }
    public delegate void PaneHiddenEventHandler(object sender, PaneHiddenEventArgs e);
    public class PaneHiddenEventArgs : EventArgs
    {
        public PaneHiddenEventArgs(DockableControlPane pane) { Pane = pane; }
        public DockableControlPane Pane { get; }
    }

    public class DockControlBase : Control { public UltraDockManager Owner { get; set; } }
    public class AutoHideControl : DockControlBase { }
    public class UnpinnedTabArea : DockControlBase { }
    public class WindowDockingArea : DockControlBase { }
    public class DockableWindow : DockControlBase { internal DockableControlPane Pane; }
}

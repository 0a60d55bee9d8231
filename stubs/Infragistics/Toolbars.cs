// Stands in for the Infragistics WinForms controls: Infragistics.Win.UltraWinToolbars (toolbars manager,
// ribbon tabs/groups/tools, application menu, quick access toolbar), drawn with plain WinForms
// controls: a strip with the application-menu button and the quick access toolbar, then a TabControl
// whose pages hold one GroupBox + ToolStrip per ribbon group. Clicking a drawn tool raises ToolClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum FormDisplayStyle { RoundedSizable }
    public enum RibbonToolSize { Default, Normal, Large }
    public enum LabelMenuDisplayStyle { InRecentTools, Header }
    public enum ToolDisplayStyle { ImageAndText, TextOnlyInMenus }
    public enum QuickAccessToolbarLocation { AboveRibbon, BelowRibbon }
    public enum DockedPosition { Left, Right, Top, Bottom }
    internal enum Mode { Large, Normal, Qat, Menu, MenuText }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);
    public class BeforeToolbarListDropdownEventArgs : EventArgs
    {
        public BeforeToolbarListDropdownEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
        public bool ShowQuickAccessToolbarAddRemoveMenuItem { get; set; } = true;
    }

    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        Control _container;
        ShortcutFilter _filter;
        public UltraToolbarsManager(IContainer container) { container?.Add(this); Tools = new RootToolsCollection(this); Ribbon = new Ribbon(this); }
        public void BeginInit() { }
        public void EndInit() { }
        public int DesignerFlags { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public bool Office2007UICompatibility { get; set; }
        public FormDisplayStyle FormDisplayStyle { get; set; }
        public Ribbon Ribbon { get; }
        public RootToolsCollection Tools { get; }
        public event ToolClickEventHandler ToolClick;
        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;

        // The ribbon goes into a Top UltraToolbarsDockArea if one names this manager, else on top of the container.
        public Control DockWithinContainer
        {
            get => _container;
            set
            {
                _container = value;
                if (value == null) return;
                if (Ribbon.View.Parent == null) { Ribbon.View.Dock = DockStyle.Top; value.Controls.Add(Ribbon.View); }
                if (_filter == null) Application.AddMessageFilter(_filter = new ShortcutFilter(this));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_filter != null) Application.RemoveMessageFilter(_filter);
            Office2007ColorTable.Changed -= Ribbon.Recolor;
            base.Dispose(disposing);
        }

        internal void Click(ToolBase t)
        {
            if (!t.SharedProps.Enabled) return;
            if (t is StateButtonTool s) s.Checked = !s.Checked; else OnToolClick(t);
        }
        internal void OnToolClick(ToolBase t) => ToolClick?.Invoke(this, new ToolClickEventArgs(t));

        // Right-click on a tool: quick access toolbar add/remove, its position, ribbon minimizing.
        internal void ShowToolMenu(ToolBase t)
        {
            var e = new BeforeToolbarListDropdownEventArgs(t);
            BeforeToolbarListDropdown?.Invoke(this, e);
            var qat = Ribbon.QuickAccessToolbar;
            var m = new ContextMenuStrip();
            bool inQat = qat.Tools.Items.Any(x => x.Key == t.Key), below = qat.Location == QuickAccessToolbarLocation.BelowRibbon;
            if (e.ShowQuickAccessToolbarAddRemoveMenuItem)
                m.Items.Add(inQat ? "Remove from Quick Access Toolbar" : "Add to Quick Access Toolbar", null,
                    (s, a) => { if (inQat) qat.Tools.Remove(t); else qat.Tools.AddTool(t.Key); });
            m.Items.Add("Show Quick Access Toolbar " + (below ? "Above" : "Below") + " the Ribbon", null,
                (s, a) => qat.Location = below ? QuickAccessToolbarLocation.AboveRibbon : QuickAccessToolbarLocation.BelowRibbon);
            m.Items.Add(new ToolStripMenuItem("Minimize the Ribbon", null, (s, a) => Ribbon.IsMinimized = !Ribbon.IsMinimized) { Checked = Ribbon.IsMinimized });
            m.Show(Cursor.Position);
        }

        internal IEnumerable<ToolsCollection> InstanceLists()
        {
            foreach (RibbonTab tab in Ribbon.Tabs) foreach (RibbonGroup g in tab.Groups) yield return g.Tools;
            var am = Ribbon.ApplicationMenu;
            yield return am.ToolAreaLeft.Tools; yield return am.ToolAreaRight.Tools; yield return am.FooterToolbar.Tools;
            yield return Ribbon.QuickAccessToolbar.Tools;
            foreach (var p in Tools.Items.OfType<PopupMenuTool>()) yield return p.Tools;
        }

        // Key presses in the container (or its MDI children) matching a tool's Shortcut click that tool.
        class ShortcutFilter : IMessageFilter
        {
            readonly UltraToolbarsManager _m;
            public ShortcutFilter(UltraToolbarsManager m) { _m = m; }
            public bool PreFilterMessage(ref Message msg)
            {
                if (msg.Msg != 0x100 && msg.Msg != 0x104) return false;
                var keys = (Keys)(int)(msg.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys;
                var tool = _m.Tools.Items.FirstOrDefault(t => t.SharedProps.Shortcut != Shortcut.None && (Keys)t.SharedProps.Shortcut == keys
                    && t.SharedProps.Enabled && t.SharedProps.Visible);
                if (tool == null) return false;
                for (var c = Control.FromChildHandle(msg.HWnd); c != null; c = c.Parent ?? (c as Form)?.MdiParent)
                    if (c == _m._container) { _m.Click(tool); return true; }
                return false;
            }
        }
    }

    public class RootToolsCollection : SubObjectsCollectionBase
    {
        readonly UltraToolbarsManager _m;
        internal RootToolsCollection(UltraToolbarsManager m) { _m = m; }
        internal IEnumerable<ToolBase> Items => List.Cast<ToolBase>();
        internal ToolBase Find(string key) => Items.FirstOrDefault(t => t.Key == key);
        public ToolBase this[string key] => Find(key) ?? throw new KeyNotFoundException("No tool with key '" + key + "'");
        public bool Exists(string key) => Find(key) != null;
        public void Add(ToolBase tool)
        {
            if (Find(tool.Key) != null) throw new ArgumentException("A tool with key '" + tool.Key + "' already exists");
            tool.Manager = _m;
            List.Add(tool);
        }
        // Removes the tool with the same key, and its instances in groups, menus and toolbars.
        public void Remove(ToolBase tool)
        {
            var t = Find(tool.Key);
            if (t == null) return;
            foreach (var c in _m.InstanceLists().ToList()) c.Remove(t);
            List.Remove(t);
            t.Manager = null;
        }
    }

    // Tools placed in a group, menu, application-menu area or toolbar; each refers to a tool of the manager's Tools by key.
    public class ToolsCollection : SubObjectsCollectionBase
    {
        readonly Func<UltraToolbarsManager> _m;
        readonly Action _changed;
        internal ToolsCollection(Func<UltraToolbarsManager> m, Action changed) { _m = m; _changed = changed; }
        internal IEnumerable<ToolBase> Items => List.Cast<ToolBase>();
        public ToolBase AddTool(string key)
        {
            var t = _m()?.Tools.Find(key) ?? throw new ArgumentException("No tool with key '" + key + "' in the manager's Tools");
            if (!List.Contains(t)) { List.Add(t); _changed(); }
            return t;
        }
        public void Remove(ToolBase tool) { if (List.RemoveAll(o => ((ToolBase)o).Key == tool.Key) > 0) _changed(); }
        public void Clear() { if (List.Count == 0) return; List.Clear(); _changed(); }
    }

    public class AppearancesSmall
    {
        internal AppearancesSmall(Action changed) { Appearance = new Appearance(changed); }
        public Appearance Appearance { get; }
    }

    public class SharedProps
    {
        readonly Action _c;
        string _caption, _tip;
        bool _enabled = true, _visible = true;
        Shortcut _shortcut;
        ToolDisplayStyle _style;
        internal SharedProps(Action changed) { _c = changed; AppearancesSmall = new AppearancesSmall(changed); }
        public string Caption { get => _caption; set { _caption = value; _c(); } }
        public string ToolTipText { get => _tip; set { _tip = value; _c(); } }
        public bool Enabled { get => _enabled; set { _enabled = value; _c(); } }
        public bool Visible { get => _visible; set { _visible = value; _c(); } }
        public Shortcut Shortcut { get => _shortcut; set { _shortcut = value; _c(); } }
        public ToolDisplayStyle DisplayStyle { get => _style; set { _style = value; _c(); } }
        public AppearancesSmall AppearancesSmall { get; }
    }

    public class InstanceProps
    {
        public RibbonToolSize PreferredSizeOnRibbon { get; set; }
    }

    public abstract class ToolBase
    {
        internal readonly Dictionary<ToolStripItem, Mode> Items = new Dictionary<ToolStripItem, Mode>();
        protected ToolBase(string key) { Key = key; SharedProps = new SharedProps(Sync); }
        public string Key { get; }
        public SharedProps SharedProps { get; }
        public InstanceProps InstanceProps { get; } = new InstanceProps();
        internal UltraToolbarsManager Manager { get; set; }
        bool _right;

        internal void Sync() { foreach (var kv in Items.ToList()) Apply(kv.Key, kv.Value); }

        internal ToolStripItem Make(Mode m)
        {
            bool menu = m >= Mode.Menu;
            // Only a tool asking for Normal narrows a Large group's drawing. A tool asking for
            // Large in a Normal group is still drawn at normal size, while the real ribbon gives
            // the tool the size it prefers.
            if (m == Mode.Large && InstanceProps.PreferredSizeOnRibbon == RibbonToolSize.Normal) m = Mode.Normal;
            ToolStripItem it = this is LabelTool ? new ToolStripLabel()
                : this is PopupMenuTool ? (menu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripDropDownButton())
                : menu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            it.Name = Key; it.Tag = this; Items[it] = m;
            if (m == Mode.Large) it.TextImageRelation = TextImageRelation.ImageAboveText;
            it.MouseDown += (s, e) => _right = e.Button == MouseButtons.Right;
            it.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) Manager?.ShowToolMenu(this); };
            if (this is PopupMenuTool p) Drawn.Fill(((ToolStripDropDownItem)it).DropDownItems, p.Tools.Items, Mode.Menu, 0);
            else if (!(this is LabelTool)) it.Click += (s, e) => { if (!_right) Manager?.Click(this); _right = false; };
            Apply(it, m);
            return it;
        }

        void Apply(ToolStripItem it, Mode m)
        {
            var sp = SharedProps;
            var img = sp.AppearancesSmall.Appearance.Image;
            bool textOnly = img == null || m == Mode.MenuText || (m >= Mode.Menu && sp.DisplayStyle == ToolDisplayStyle.TextOnlyInMenus);
            it.Text = sp.Caption ?? Key;
            it.ToolTipText = sp.ToolTipText ?? it.Text;
            it.Image = textOnly ? null : img;
            it.DisplayStyle = textOnly ? ToolStripItemDisplayStyle.Text : m == Mode.Qat ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            it.Enabled = sp.Enabled;
            it.Visible = sp.Visible;
            if (sp.AppearancesSmall.Appearance.FontData.Bold == DefaultableBoolean.True) it.Font = new Font(it.Font, FontStyle.Bold);
            bool chk = (this as StateButtonTool)?.Checked ?? false;
            if (it is ToolStripButton b) b.Checked = chk;
            if (it is ToolStripMenuItem mi)
            {
                mi.Checked = chk;
                mi.ShortcutKeyDisplayString = sp.Shortcut == Shortcut.None ? null : TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)sp.Shortcut);
            }
            (it.Owner?.Tag as RibbonGroup)?.Fit();
        }
    }

    public class ButtonTool : ToolBase { public ButtonTool(string key) : base(key) { } }
    public class LabelTool : ToolBase { public LabelTool(string key) : base(key) { } }

    public class StateButtonTool : ToolBase
    {
        bool _checked;
        public StateButtonTool(string key) : base(key) { }
        // A change raises the manager's ToolClick for this tool, whether made by a click or in code.
        public bool Checked { get => _checked; set { if (_checked == value) return; _checked = value; Sync(); Manager?.OnToolClick(this); } }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key)
        {
            Tools = new ToolsCollection(() => Manager, () => {
                foreach (var d in Items.Keys.OfType<ToolStripDropDownItem>().ToList()) Drawn.Fill(d.DropDownItems, Tools.Items, Mode.Menu, 0);
            });
        }
        public ToolsCollection Tools { get; }
    }

    public class Ribbon
    {
        readonly UltraToolbarsManager _m;
        bool _min, _visible;
        Image _appImage;
        internal readonly Panel View = new Panel { Name = "Ribbon", Visible = false };
        internal readonly TabControl TabCtl = new TabControl { Name = "RibbonTabs", Dock = DockStyle.Top };
        internal readonly ToolStrip QatTop = new ToolStrip { Name = "QuickAccessToolbar", Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        internal readonly ToolStrip QatBelow = new ToolStrip { Name = "QuickAccessToolbarBelow", Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        readonly ToolStripDropDownButton _app = new ToolStripDropDownButton("Menu") { Name = "ApplicationMenu", ToolTipText = "Application Menu" };

        internal Ribbon(UltraToolbarsManager m)
        {
            _m = m;
            Tabs = new RibbonTabCollection(this);
            ApplicationMenu = new ApplicationMenu(this);
            QuickAccessToolbar = new QuickAccessToolbar(this);
            QatTop.Items.Add(_app);
            View.Controls.AddRange(new Control[] { QatBelow, TabCtl, QatTop });
            TabCtl.MouseDoubleClick += (s, e) => IsMinimized = !IsMinimized;
            Office2007ColorTable.Changed += Recolor;
            Recolor();
            Relayout();
        }
        internal UltraToolbarsManager Manager => _m;
        public RibbonTabCollection Tabs { get; }
        public ApplicationMenu ApplicationMenu { get; }
        public QuickAccessToolbar QuickAccessToolbar { get; }
        public bool Visible { get => _visible; set { _visible = value; Relayout(); } }
        public bool IsMinimized { get => _min; set { _min = value; Relayout(); } }
        public Image ApplicationMenuButtonImage
        {
            get => _appImage;
            set { _appImage = value; _app.Image = value == null ? null : new Bitmap(value, 24, 24); _app.DisplayStyle = value == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image; }
        }
        public RibbonTab SelectedTab
        {
            get => Tabs.Items.FirstOrDefault(t => t.Page == TabCtl.SelectedTab);
            set { if (value != null && value.Visible) TabCtl.SelectedTab = value.Page; }
        }

        internal void Relayout()
        {
            bool below = QuickAccessToolbar.Location == QuickAccessToolbarLocation.BelowRibbon;
            QatBelow.Visible = below;
            // The tabs keep a fixed height, 128 pixels or 24 when minimized, whatever their groups
            // hold. Minimizing leaves only the tab strip, and clicking a tab then shows nothing
            // more, whereas the real ribbon shows a minimized tab's groups in a pop-up.
            TabCtl.Height = _min ? 24 : 128;
            int h = _visible ? QatTop.Height + TabCtl.Height + (below ? QatBelow.Height : 0) : 0;
            View.Visible = _visible;
            if (View.Parent is UltraToolbarsDockArea a) a.Height = h; else View.Height = h;
        }

        internal void Recolor()
        {
            View.BackColor = QatTop.BackColor = QatBelow.BackColor = Office2007ColorTable.Back;
            foreach (var t in Tabs.Items) t.Page.BackColor = Office2007ColorTable.Back;
        }

        internal void SyncTabs()
        {
            var sel = TabCtl.SelectedTab;
            var want = Tabs.Items.Where(t => t.Visible).Select(t => t.Page).ToArray();
            if (want.SequenceEqual(TabCtl.TabPages.Cast<TabPage>())) return;
            TabCtl.TabPages.Clear();
            TabCtl.TabPages.AddRange(want);
            if (sel != null && want.Contains(sel)) TabCtl.SelectedTab = sel;
        }

        internal void FillQat()
        {
            bool below = QuickAccessToolbar.Location == QuickAccessToolbarLocation.BelowRibbon;
            Drawn.Fill(QatTop.Items, below ? null : QuickAccessToolbar.Tools.Items, Mode.Qat, 1);
            Drawn.Fill(QatBelow.Items, below ? QuickAccessToolbar.Tools.Items : null, Mode.Qat, 0);
            Relayout();
        }

        internal void FillAppMenu()
        {
            var am = ApplicationMenu;
            var d = _app.DropDownItems;
            Drawn.Fill(d, am.ToolAreaLeft.Tools.Items, Mode.Menu, 0);
            // The right-hand area and the footer are appended below the left-hand tools, after
            // separators, in one drop-down list. The real application menu shows the right area as
            // a second column and the footer tools as a row along its foot.
            if (am.ToolAreaRight.Tools.Count > 0) d.Add(new ToolStripSeparator());
            Drawn.Fill(d, am.ToolAreaRight.Tools.Items, Mode.Menu, d.Count);
            if (am.ToolAreaRight.Settings.LabelDisplayStyle == LabelMenuDisplayStyle.Header)
                foreach (var l in d.OfType<ToolStripLabel>()) l.Font = new Font(l.Font, FontStyle.Bold);
            if (am.FooterToolbar.Tools.Count > 0) d.Add(new ToolStripSeparator());
            Drawn.Fill(d, am.FooterToolbar.Tools.Items, am.FooterToolbar.Settings.ToolDisplayStyle == ToolDisplayStyle.TextOnlyInMenus ? Mode.MenuText : Mode.Menu, d.Count);
        }
    }

    public class RibbonTabCollection : SubObjectsCollectionBase
    {
        readonly Ribbon _r;
        internal RibbonTabCollection(Ribbon r) { _r = r; }
        internal IEnumerable<RibbonTab> Items => List.Cast<RibbonTab>();
        public RibbonTab this[string key] => Items.FirstOrDefault(t => t.Key == key) ?? throw new KeyNotFoundException("No ribbon tab with key '" + key + "'");
        public RibbonTab Add(string key)
        {
            if (Items.Any(t => t.Key == key)) throw new ArgumentException("A ribbon tab with key '" + key + "' already exists");
            var tab = new RibbonTab(_r, key);
            List.Add(tab);
            _r.Recolor();
            _r.SyncTabs();
            return tab;
        }
    }

    public class RibbonTab
    {
        readonly Ribbon _r;
        bool _visible = true;
        internal readonly TabPage Page;
        internal readonly FlowLayoutPanel Flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        internal RibbonTab(Ribbon r, string key)
        {
            _r = r; Key = key;
            // The page shows the tab's key, as this stub has no Caption; the real tab shows its
            // Caption, which can differ from the key.
            Page = new TabPage(key) { Name = key };
            Page.Controls.Add(Flow);
            Groups = new RibbonGroupCollection(this, () => r.Manager);
        }
        public string Key { get; }
        public bool Visible { get => _visible; set { _visible = value; _r.SyncTabs(); } }
        public RibbonGroupCollection Groups { get; }
    }

    public class RibbonGroupCollection : SubObjectsCollectionBase
    {
        readonly RibbonTab _tab;
        readonly Func<UltraToolbarsManager> _m;
        internal RibbonGroupCollection(RibbonTab tab, Func<UltraToolbarsManager> m) { _tab = tab; _m = m; }
        public RibbonGroup Add(string key)
        {
            var g = new RibbonGroup(_m, key);
            List.Add(g);
            _tab.Flow.Controls.Add(g.Box);
            return g;
        }
    }

    public class RibbonGroup
    {
        RibbonToolSize _size;
        internal readonly GroupBox Box;
        internal readonly ToolStrip Strip;
        internal RibbonGroup(Func<UltraToolbarsManager> m, string key)
        {
            Key = key;
            Strip = new ToolStrip { Name = key, Tag = this, Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, BackColor = Color.Transparent };
            // Groups are boxes of fixed height captioned by their key. Fit only widens them, and
            // the tab's panel scrolls when they overflow, while the real ribbon captions groups by
            // their Caption and collapses them into drop-downs when the tab is too narrow.
            Box = new GroupBox { Text = key, Height = 92, Margin = new Padding(2, 0, 2, 0) };
            Box.Controls.Add(Strip);
            Tools = new ToolsCollection(m, Refill);
            Refill();
        }
        public string Key { get; }
        public RibbonToolSize PreferredToolSize { get => _size; set { _size = value; Refill(); } }
        public ToolsCollection Tools { get; }

        void Refill()
        {
            bool large = _size != RibbonToolSize.Normal;
            Strip.LayoutStyle = large ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow;
            Strip.ImageScalingSize = large ? new Size(32, 32) : new Size(16, 16);
            Drawn.Fill(Strip.Items, Tools.Items, large ? Mode.Large : Mode.Normal, 0);
            Fit();
        }

        internal void Fit()
        {
            var sizes = Strip.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.GetPreferredSize(Size.Empty).Width + 4).DefaultIfEmpty(0);
            int w = Strip.LayoutStyle == ToolStripLayoutStyle.VerticalStackWithOverflow ? sizes.Max() : sizes.Sum();
            Box.Width = Math.Max(w + 16, TextRenderer.MeasureText(Key, Box.Font).Width + 20);
        }
    }

    public class ApplicationMenu
    {
        internal ApplicationMenu(Ribbon r)
        {
            ToolAreaLeft = new ApplicationMenuArea(() => r.Manager, r.FillAppMenu);
            ToolAreaRight = new ApplicationMenuArea(() => r.Manager, r.FillAppMenu);
            FooterToolbar = new ApplicationMenuArea(() => r.Manager, r.FillAppMenu);
        }
        public ApplicationMenuArea ToolAreaLeft { get; }
        public ApplicationMenuArea ToolAreaRight { get; }
        public ApplicationMenuArea FooterToolbar { get; }
    }

    public class ApplicationMenuArea
    {
        internal ApplicationMenuArea(Func<UltraToolbarsManager> m, Action changed) { Tools = new ToolsCollection(m, changed); Settings = new ApplicationMenuAreaSettings(changed); }
        public ToolsCollection Tools { get; }
        public ApplicationMenuAreaSettings Settings { get; }
    }

    public class ApplicationMenuAreaSettings
    {
        readonly Action _c;
        LabelMenuDisplayStyle _label;
        ToolDisplayStyle _tool;
        internal ApplicationMenuAreaSettings(Action changed) { _c = changed; }
        public LabelMenuDisplayStyle LabelDisplayStyle { get => _label; set { _label = value; _c(); } }
        public ToolDisplayStyle ToolDisplayStyle { get => _tool; set { _tool = value; _c(); } }
    }

    public class UltraToolbarBase
    {
        internal UltraToolbarBase(Func<UltraToolbarsManager> m, Action changed) { Tools = new ToolsCollection(m, changed); }
        public ToolsCollection Tools { get; }
        public virtual void Reset() => Tools.Clear();
    }

    public class QuickAccessToolbar : UltraToolbarBase
    {
        readonly Ribbon _r;
        QuickAccessToolbarLocation _loc;
        internal QuickAccessToolbar(Ribbon r) : base(() => r.Manager, r.FillQat) { _r = r; }
        public QuickAccessToolbarLocation Location { get => _loc; set { _loc = value; _r.FillQat(); } }
        public override void Reset() { base.Reset(); Location = QuickAccessToolbarLocation.AboveRibbon; }
    }

    public class UltraToolbarsDockArea : Control
    {
        DockedPosition _pos;
        UltraToolbarsManager _m;
        public DockedPosition DockedPosition { get => _pos; set { _pos = value; Attach(); } }
        public int InitialResizeAreaExtent { get; set; }
        public UltraToolbarsManager ToolbarsManager { get => _m; set { _m = value; Attach(); } }
        /// <summary>
        /// InitialResizeAreaExtent is only stored. Only a Top area with a manager hosts anything,
        /// the ribbon; Left, Right and Bottom areas stay empty, where the real ones hold the
        /// toolbars docked on their side.
        /// </summary>
        void Attach()
        {
            Dock = _pos == DockedPosition.Left ? DockStyle.Left : _pos == DockedPosition.Right ? DockStyle.Right : _pos == DockedPosition.Top ? DockStyle.Top : DockStyle.Bottom;
            if (_m == null || _pos != DockedPosition.Top || _m.Ribbon.View.Parent == this) return;
            _m.Ribbon.View.Dock = DockStyle.Fill;
            Controls.Add(_m.Ribbon.View);
            _m.Ribbon.Relayout();
        }
    }

    internal static class Drawn
    {
        // Replaces the items of dst from index keep on with newly drawn instances of the tools.
        internal static void Fill(ToolStripItemCollection dst, IEnumerable<ToolBase> tools, Mode m, int keep)
        {
            while (dst.Count > keep)
            {
                var old = dst[dst.Count - 1];
                dst.RemoveAt(dst.Count - 1);
                Unhook(old);
                old.Dispose();
            }
            if (tools != null) foreach (var t in tools.ToList()) dst.Add(t.Make(m));
        }
        static void Unhook(ToolStripItem it)
        {
            (it.Tag as ToolBase)?.Items.Remove(it);
            if (it is ToolStripDropDownItem d) foreach (ToolStripItem c in d.DropDownItems) Unhook(c);
        }
    }
}

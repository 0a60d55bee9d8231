using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValleRia
{
    /// <summary>
    /// Runs onEnter now and onExit on Dispose.
    /// </summary>
    public class ScopeExit : IDisposable
    {
        Action OnExit;

        public ScopeExit(Action onEnter, Action onExit)
        {
            onEnter?.Invoke();
            OnExit = onExit;
        }

        public void Dispose()
        {
            var a = OnExit;
            OnExit = null;
            a?.Invoke();
        }
    }

    /// <summary>
    /// Holds the layout of a control and its children, and repaints them once on Dispose.
    /// </summary>
    public class PaintSuspender : IDisposable
    {
        readonly Control Ctl;

        public PaintSuspender(Control ctl)
        {
            Ctl = ctl;
            Ctl.SuspendLayout();
        }

        public void Dispose()
        {
            if (Ctl.IsDisposed)
                return;
            Ctl.ResumeLayout(true);
            Ctl.Invalidate(true);
        }
    }

    /// <summary>
    /// Keeps controls of a form's TableLayoutPanel sized: a control registered with its parent
    /// panel takes the height the panel's other rows leave free; registered with a null parent
    /// it keeps the height it is given.
    /// </summary>
    public class LayoutConstrainer
    {
        readonly Form Owner;
        readonly Dictionary<Control, Control> Fills = new Dictionary<Control, Control>();

        public LayoutConstrainer(Form owner)
        {
            Owner = owner;
            Owner.Resize += (s, a) => Layout();
        }

        public void FillParentHeight(Control parent, Control ctl, bool layoutNow)
        {
            if (parent == null)
                Fills.Remove(ctl);
            else
                Fills[ctl] = parent;
            if (layoutNow)
                Layout();
        }

        public void Layout()
        {
            foreach (var group in Fills.Where(kv => kv.Key.Visible).GroupBy(kv => kv.Value))
            {
                Control parent = group.Key;
                int used = 0;
                foreach (Control c in parent.Controls)
                    if (c.Visible && !group.Any(kv => kv.Key == c))
                        used += c.Height + c.Margin.Vertical;
                int free = parent.ClientSize.Height - parent.Padding.Vertical - used;
                int n = group.Count();
                foreach (var kv in group)
                    kv.Key.Height = Math.Max(40, free / n - kv.Key.Margin.Vertical);
            }
        }
    }

    public static class ListViewUtil
    {
        /// <summary>
        /// Sizes each column to the wider of its heading and its contents; with fillWidth the
        /// last column takes the width left over.
        /// </summary>
        public static void ResizeCols(ListView lv, bool fillWidth)
        {
            using (Graphics g = lv.CreateGraphics())
            {
                int total = 0;
                foreach (ColumnHeader col in lv.Columns)
                {
                    int w = TextRenderer.MeasureText(g, col.Text, lv.Font).Width;
                    foreach (ListViewItem item in lv.Items)
                        if (col.Index < item.SubItems.Count)
                            w = Math.Max(w, TextRenderer.MeasureText(g, item.SubItems[col.Index].Text, item.Font ?? lv.Font).Width);
                    col.Width = w + 16;
                    total += col.Width;
                }
                if (fillWidth && lv.Columns.Count > 0 && total < lv.ClientSize.Width)
                    lv.Columns[lv.Columns.Count - 1].Width += lv.ClientSize.Width - total;
            }
        }

        /// <summary>
        /// Sets the height to show the items, at least minItems and at most maxItems rows.
        /// </summary>
        public static void SizeHeightToFitItems(ListView lv, int minItems, int maxItems)
        {
            int rows = Math.Max(minItems, Math.Min(maxItems, lv.Items.Count));
            // Before the list is laid out (Mono) the item rectangle is empty: the font gives the least sizes.
            Rectangle item = lv.Items.Count > 0 ? lv.GetItemRect(0) : Rectangle.Empty;
            int rowHeight = Math.Max(item.Height, lv.Font.Height + 4);
            int header = Math.Max(item.Top, lv.Font.Height + 8);
            lv.Height = header + rows * rowHeight + (lv.Height - lv.ClientSize.Height) + SystemInformation.HorizontalScrollBarHeight;
        }
    }
}

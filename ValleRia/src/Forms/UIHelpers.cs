using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ValleRia
{
    /// <summary>Shows the wait cursor on a control until disposed; nested uses restore in order.</summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Control _Ctl;
        private readonly Cursor _Old;

        public WaitCursor(Control ctl)
        {
            _Ctl = ctl;
            _Old = ctl.Cursor;
            ctl.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            _Ctl.Cursor = _Old;
        }
    }
}

namespace ValleRia.Forms
{
    /// <summary>
    /// Sorts a ListView by the clicked column; a second click on the same column reverses the order.
    /// Columns given a type (DateTime) compare parsed values, text that does not parse sorts first.
    /// </summary>
    public class ListViewSorter : IComparer
    {
        private readonly ListView _List;
        private readonly Dictionary<ColumnHeader, Type> _Types = new Dictionary<ColumnHeader, Type>();
        private int _Column = -1;
        private bool _Descending;

        public ListViewSorter(ListView lv, ColumnHeader typedColumn, Type type)
            : this(lv, new object[] { typedColumn, type })
        {
        }

        public ListViewSorter(ListView lv, object[] columnTypePairs)
        {
            _List = lv;
            for (int i = 0; i + 1 < columnTypePairs.Length; i += 2)
                _Types[(ColumnHeader)columnTypePairs[i]] = (Type)columnTypePairs[i + 1];
        }

        public void Sort(int columnIndex)
        {
            _Descending = columnIndex == _Column && !_Descending;
            _Column = columnIndex;
            _List.ListViewItemSorter = this;
            _List.Sort();
        }

        public int Compare(object x, object y)
        {
            string a = CellText((ListViewItem)x), b = CellText((ListViewItem)y);
            Type type;
            int result;
            if (_Column < _List.Columns.Count && _Types.TryGetValue(_List.Columns[_Column], out type) && type == typeof(DateTime))
            {
                DateTime da, db;
                bool okA = DateTime.TryParse(a, out da), okB = DateTime.TryParse(b, out db);
                result = okA && okB ? da.CompareTo(db) : okA.CompareTo(okB);
            }
            else
                result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            return _Descending ? -result : result;
        }

        private string CellText(ListViewItem item)
        {
            return _Column < item.SubItems.Count ? item.SubItems[_Column].Text : string.Empty;
        }
    }

    /// <summary>A RichTextBox that prints its text page by page.</summary>
    public class PrintableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Draws the characters from charFrom (up to charTo) that fit in the page margins and returns
        /// the index of the first character that did not fit.
        /// </summary>
        public int Print(int charFrom, int charTo, PrintPageEventArgs e)
        {
            if (charFrom >= charTo) return charTo;
            string text = Text.Substring(charFrom, Math.Min(charTo, TextLength) - charFrom);
            RectangleF bounds = e.MarginBounds;
            using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
            {
                int fitted, lines;
                e.Graphics.MeasureString(text, Font, bounds.Size, format, out fitted, out lines);
                e.Graphics.DrawString(text.Substring(0, fitted), Font, Brushes.Black, bounds, format);
                return charFrom + Math.Max(fitted, 1);
            }
        }
    }
}

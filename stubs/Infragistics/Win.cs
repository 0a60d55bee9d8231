// Stands in for the Infragistics WinForms controls: Infragistics.Win / Infragistics.Shared basics
// (appearances, DefaultableBoolean, Office 2007 colour scheme, the sub-object collection base).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Shared
{
    public abstract class SubObjectsCollectionBase : IEnumerable
    {
        internal readonly List<object> List = new List<object>();
        public object[] All => List.ToArray();
        public int Count => List.Count;
        public IEnumerator GetEnumerator() => All.GetEnumerator();
    }
}

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum Office2007ColorScheme { Blue, Black, Silver }

    public static class Office2007ColorTable
    {
        static Office2007ColorScheme s_scheme;
        internal static event Action Changed;
        public static Office2007ColorScheme ColorScheme { get => s_scheme; set { s_scheme = value; Changed?.Invoke(); } }
        internal static Color Back => s_scheme == Office2007ColorScheme.Black ? Color.FromArgb(83, 83, 83)
            : s_scheme == Office2007ColorScheme.Silver ? Color.FromArgb(208, 212, 221) : Color.FromArgb(191, 219, 255);
    }

    public class FontData
    {
        readonly Action _changed;
        DefaultableBoolean _bold;
        internal FontData(Action changed) { _changed = changed; }
        public DefaultableBoolean Bold { get => _bold; set { _bold = value; _changed(); } }
    }

    /// <summary>
    /// The Infragistics Appearance also carries colours, borders, alignment and more; this stub
    /// keeps only Image and FontData, and FontData only Bold, and each setter just calls the
    /// owner's callback.
    /// </summary>
    public class Appearance
    {
        readonly Action _changed;
        Image _image;
        internal Appearance(Action changed) { _changed = changed; FontData = new FontData(changed); }
        public Image Image { get => _image; set { _image = value; _changed(); } }
        public FontData FontData { get; }
    }
}

// The project imports this namespace without using any of its types.
namespace Infragistics.Win.UltraWinGrid { internal static class NamespaceMarker { } }

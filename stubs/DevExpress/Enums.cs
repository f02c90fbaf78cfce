// Stand-in for the DevExpress control library: the enumerations the page uses.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Count }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum HorzAlignment { Default, Far }
}

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter }
    public enum ImageLocation { Default, TopCenter }
    public enum LabelAutoSizeMode { Default, Vertical, None }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat }
    public enum ButtonPredefines { Glyph, Combo }
    public enum ProgressViewStyle { Broken, Solid }

    internal static class BorderStylesExtensions
    {
        internal static System.Windows.Forms.BorderStyle ToWinForms(this BorderStyles style)
        {
            return style == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                : style == BorderStyles.Default ? System.Windows.Forms.BorderStyle.Fixed3D
                : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Custom }
}

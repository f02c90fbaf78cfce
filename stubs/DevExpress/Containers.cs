// Stand-in for the DevExpress control library: panel, scrollable panel, user control and form on their Windows Forms counterparts.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles m_borderStyle;

        public PanelControl()
        {
            Appearance = new AppearanceObject(() => Appearance.ApplyTo(this));
        }

        public AppearanceObject Appearance { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public new BorderStyles BorderStyle
        {
            get => m_borderStyle;
            set { m_borderStyle = value; base.BorderStyle = value.ToWinForms(); }
        }

        public void BeginInit() => SuspendLayout();

        public void EndInit() => ResumeLayout();
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool AlwaysScrollActiveControlIntoView { get; set; } = true;

        public new XtraScrollProperties VerticalScroll => new XtraScrollProperties(base.VerticalScroll);

        protected override Point ScrollToControl(Control activeControl)
        {
            return AlwaysScrollActiveControlIntoView ? base.ScrollToControl(activeControl) : DisplayRectangle.Location;
        }
    }

    // The scroll bar of the DevExpress scrollable panel: a value past either end stops at that end.
    public class XtraScrollProperties
    {
        private readonly ScrollProperties m_scroll;

        internal XtraScrollProperties(ScrollProperties scroll)
        {
            m_scroll = scroll;
        }

        public int LargeChange => m_scroll.LargeChange;

        public int Maximum => m_scroll.Maximum;

        public int Value
        {
            get => m_scroll.Value;
            set => m_scroll.Value = System.Math.Max(m_scroll.Minimum, System.Math.Min(value, m_scroll.Maximum - m_scroll.LargeChange + 1));
        }
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Appearance = new AppearanceObject(() => Appearance.ApplyTo(this));
        }

        public AppearanceObject Appearance { get; }
    }

    public class XtraForm : Form
    {
    }
}

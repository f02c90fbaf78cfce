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

        protected override Point ScrollToControl(Control activeControl)
        {
            return AlwaysScrollActiveControlIntoView ? base.ScrollToControl(activeControl) : DisplayRectangle.Location;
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

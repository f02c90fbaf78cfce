// Stand-in for the DevExpress control library: appearance objects (colours, font, text alignment, image) handed on to the owning control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private readonly Action m_changed;
        private Color m_foreColor;
        private Color m_backColor;
        private Font m_font;
        private object m_imageList;
        private int m_imageIndex = -1;

        public AppearanceObject(Action changed = null)
        {
            m_changed = changed;
            TextOptions = new TextOptions(changed);
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }
        public Color ForeColor { get => m_foreColor; set { m_foreColor = value; Options.UseForeColor = true; m_changed?.Invoke(); } }
        public Color BackColor { get => m_backColor; set { m_backColor = value; Options.UseBackColor = true; m_changed?.Invoke(); } }
        public Font Font { get => m_font ?? Control.DefaultFont; set { m_font = value; Options.UseFont = true; m_changed?.Invoke(); } }
        public object ImageList { get => m_imageList; set { m_imageList = value; m_changed?.Invoke(); } }
        public int ImageIndex { get => m_imageIndex; set { m_imageIndex = value; m_changed?.Invoke(); } }

        internal Image Image
        {
            get
            {
                var images = (m_imageList as ImageList)?.Images;
                return images != null && m_imageIndex >= 0 && m_imageIndex < images.Count ? images[m_imageIndex] : null;
            }
        }

        internal void ApplyTo(Control control)
        {
            if (Options.UseForeColor) control.ForeColor = m_foreColor;
            // A text box cannot show a see-through background.
            if (Options.UseBackColor && (m_backColor.A == 255 || !(control is TextBoxBase))) control.BackColor = m_backColor;
            if (Options.UseFont) control.Font = Font;
        }
    }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly Action m_changed;
        private HorzAlignment m_hAlignment;

        public TextOptions(Action changed)
        {
            m_changed = changed;
        }

        public HorzAlignment HAlignment { get => m_hAlignment; set { m_hAlignment = value; m_changed?.Invoke(); } }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        private readonly MouseEventArgs m_source;
        private bool m_handled;

        private DXMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            m_source = e;
        }

        // Marking the args handled also marks the Windows Forms wheel args, so the wheel is not passed on to the parent.
        public bool Handled
        {
            get => m_handled;
            set { m_handled = value; if (m_source is HandledMouseEventArgs h) h.Handled = value; }
        }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

// Stand-in for the DevExpress control library: label, text, memo and link editors on the Windows Forms Label, TextBox and LinkLabel.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        private LabelAutoSizeMode m_autoSizeMode;
        private ImageAlignToText m_imageAlignToText;
        private BorderStyles m_borderStyle;

        public LabelControl()
        {
            Appearance = new AppearanceObject(ApplyAppearance);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => m_autoSizeMode;
            set
            {
                m_autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default;
                FitHeight();
            }
        }

        public new BorderStyles BorderStyle
        {
            get => m_borderStyle;
            set { m_borderStyle = value; base.BorderStyle = value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : value.ToWinForms(); }
        }

        public ImageAlignToText ImageAlignToText { get => m_imageAlignToText; set { m_imageAlignToText = value; FitHeight(); Invalidate(); } }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.TopRight : ContentAlignment.TopLeft;
            FitHeight();
            Invalidate();
        }

        // In the Vertical mode the width stays and the height follows the wrapped text (and the image beside it).
        private void FitHeight()
        {
            if (m_autoSizeMode != LabelAutoSizeMode.Vertical) return;
            var image = Appearance.Image;
            var indent = image == null ? 0 : image.Width + 3;
            var text = TextRenderer.MeasureText(Text, Font, new Size(Math.Max(1, Width - indent), 0), TextFormatFlags.WordBreak);
            Height = Math.Max(text.Height, image?.Height ?? 0);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        // The text is drawn here, beside the image if any: the Windows Forms label of Mono drops a line that is cut by the height.
        protected override void OnPaint(PaintEventArgs e)
        {
            var image = Appearance.Image;
            var center = image != null && m_imageAlignToText == ImageAlignToText.LeftCenter;
            var indent = 0;
            if (image != null)
            {
                e.Graphics.DrawImage(image, 0, center ? (Height - image.Height) / 2 : 0, image.Width, image.Height);
                indent = image.Width + 3;
            }
            var flags = TextFormatFlags.WordBreak | (center ? TextFormatFlags.VerticalCenter : TextFormatFlags.Top) | (AutoEllipsis ? TextFormatFlags.EndEllipsis : 0)
                | (TextAlign == ContentAlignment.TopRight ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(indent, 0, Width - indent, Height), ForeColor, flags);
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        protected TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            properties.Changed = ApplyProperties;
        }

        public RepositoryItemTextEdit Properties { get; }
        public object EditValue { get => Text; set => Text = Convert.ToString(value); }
        public new bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public new BorderStyles BorderStyle { get => Properties.BorderStyle; set => Properties.BorderStyle = value; }

        public Size CalcBestSize()
        {
            return new Size(TextRenderer.MeasureText(Text, Font).Width + 6, PreferredHeight);
        }

        protected virtual void ApplyProperties()
        {
            base.ReadOnly = Properties.ReadOnly;
            base.BorderStyle = Properties.BorderStyle.ToWinForms();
            Properties.Appearance.ApplyTo(this);
            if (Properties.ReadOnly) Properties.AppearanceReadOnly.ApplyTo(this);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit())
        {
            Multiline = true;
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        // A null line shows as an empty one; the text box of Mono throws on it.
        public new string[] Lines { get => base.Lines; set => base.Lines = Array.ConvertAll(value, l => l ?? ""); }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            ScrollBars = Properties.ScrollBars;
            WordWrap = Properties.WordWrap;
        }
    }

    public class HyperLinkEdit : LinkLabel
    {
        public HyperLinkEdit()
        {
            Properties.Changed = ApplyProperties;
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public object EditValue { get => Text; set => Text = Convert.ToString(value); }

        public event OpenLinkEventHandler OpenLink;

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            OpenLink?.Invoke(this, new OpenLinkEventArgs());
        }

        private void ApplyProperties()
        {
            Properties.Appearance.ApplyTo(this);
            BorderStyle = Properties.BorderStyle == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : Properties.BorderStyle.ToWinForms();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}

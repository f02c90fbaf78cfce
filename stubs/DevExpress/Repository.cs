// Stand-in for the DevExpress control library: repository items, the editor settings that controls and grid columns use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private bool m_loading;
        internal Action Changed;

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;

        public void BeginInit() => m_loading = true;

        public void EndInit()
        {
            m_loading = false;
            OnChanged();
        }

        protected void OnChanged()
        {
            if (!m_loading) Changed?.Invoke();
        }

        protected void Set<T>(ref T field, T value)
        {
            field = value;
            OnChanged();
        }
    }

    /// <summary>
    /// Holds no settings of its own in this stub and so raises no Changed notification for any; in
    /// DevExpress the picture editor item has its own options, such as SizeMode.
    /// </summary>
    public class RepositoryItemPictureEdit : RepositoryItem { }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private BorderStyles m_borderStyle;
        private bool m_readOnly;

        public RepositoryItemTextEdit()
        {
            Appearance = new AppearanceObject(OnChanged);
            AppearanceReadOnly = new AppearanceObject(OnChanged);
        }

        public AppearanceObject Appearance { get; }
        public AppearanceObject AppearanceReadOnly { get; }
        public BorderStyles BorderStyle { get => m_borderStyle; set => Set(ref m_borderStyle, value); }
        public bool ReadOnly { get => m_readOnly; set => Set(ref m_readOnly, value); }
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars m_scrollBars;
        private bool m_wordWrap = true;

        public ScrollBars ScrollBars { get => m_scrollBars; set => Set(ref m_scrollBars, value); }
        public bool WordWrap { get => m_wordWrap; set => Set(ref m_wordWrap, value); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }

    /// <summary>
    /// These editor items add no settings of their own in this stub, unlike DevExpress, where each
    /// carries its own, such as Precision on the calculator item.
    /// </summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemCalcEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemImageEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemMRUEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public bool IsFloatValue { get; set; } = true;
    }

    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
    {
        public Size PopupFormSize { get; set; }
        public bool ShowIcon { get; set; } = true;
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public int DropDownRows { get; set; } = 7;
        public int PopupWidth { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private bool m_showTitle;
        private BorderStyles m_borderStyle;
        private Color m_startColor;
        private Color m_endColor;
        private Padding m_progressPadding;

        public bool ShowTitle { get => m_showTitle; set => Set(ref m_showTitle, value); }
        public BorderStyles BorderStyle { get => m_borderStyle; set => Set(ref m_borderStyle, value); }
        public Color StartColor { get => m_startColor; set => Set(ref m_startColor, value); }
        public Color EndColor { get => m_endColor; set => Set(ref m_endColor, value); }
        public Padding ProgressPadding { get => m_progressPadding; set => Set(ref m_progressPadding, value); }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Glyph) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

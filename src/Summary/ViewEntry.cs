/*
 * Base layout for one name/value row in a flat summary panel. It holds a normalized name and a
 * list of value lines, creates DevExpress controls for them at a given Y offset, and returns the Y
 * offset for the next row. A caller can stack rows by passing each returned Y into the next
 * entry's RenderViewEntry. Subclasses reuse RenderName for the right-aligned gray name column, and
 * CalculateWidth and CalculateHeight to size their value controls from GDI+ string measurements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace PELDEBEX.Client.Entity.Summary
{

    /// <summary>
    ///     Represents a (Name, Value) pair in a flat view.
    ///     Values can store multiple lines.
    ///     This base class provides basic methods to determine the dimensions of displayed lines.
    /// </summary>
    public class ViewEntry
    {

        private string     _name;

        public string Name
        {
            get => this._name;
            // The name is stored in lower case with trailing colons removed, so "Due Date:"
            // becomes "due date".
            set => this._name = value.ToLower().TrimEnd(':');
        }

        /// <summary>
        /// The list is created in every constructor and exposed directly, so callers can add lines
        /// after construction.
        /// </summary>
        private readonly List<String> _lines;

        public List<String> Lines => this._lines;

        /// <summary>
        /// This is a character count, used only to widen the name column in RenderViewEntry.
        /// </summary>
        private int _labelMaxLength;

        public int LabelMaxLength
        {
            get => this._labelMaxLength;
            set => this._labelMaxLength = value;
        }

        /// <inheritdoc />
        public ViewEntry()
        {
            this._lines = new();
        }

        /// <inheritdoc />
        public ViewEntry(string name, params string[] lines)
        {
            this._lines = new();

            this.Name = name;
            this.Lines.AddRange(lines);
        }

        /// <inheritdoc />
        public ViewEntry(string name, int labelMaxLength, params string[] lines)
        {
            this._lines = new();

            this.Name = name;
            this.Lines.AddRange(lines);
            this.LabelMaxLength = labelMaxLength;
        }

        public virtual int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            if (string.IsNullOrEmpty(this.Name) || this.Lines.Count == 0)
                return entryY;

            // The name column is estimated at 5.5 pixels per character and is never narrower than
            // 100. For example, 30 characters give 165; with a blockWidth of 300, that is capped
            // at 300 / 2 = 150.
            var labelWidth = (int)(this._labelMaxLength * 5.5f);
            var labelWidth2 = 100;
            if (labelWidth2 < labelWidth)
            {
                labelWidth2 = labelWidth;
                if (labelWidth2 > blockWidth / 2)
                    labelWidth2 = blockWidth / 2;
            }
            const int MemoLeftMargin = 16;
            var labelName = RenderName(entryY, labelWidth2);

            // Create Value 
            var valueLabel = new MemoEdit();
            // The value width is whatever remains after the name column, the 16-pixel margin and a
            // 6-pixel right edge.
            var valueLabelWidth = blockWidth - (labelWidth2 + MemoLeftMargin) - 6;
            var valueLabelHeight = 0;

            // The memo height is the sum of each line's estimated wrapped height, so that all
            // lines show without scroll bars.
            using (var graphics = valueLabel.CreateGraphics())
            {
                foreach (var line in this.Lines)
                    valueLabelHeight += this.CalculateHeight(graphics, valueLabel.Font, line, valueLabelWidth);
            }
            valueLabel.EditValue = this.Lines[0];
            valueLabel.Location = new(labelWidth2 + MemoLeftMargin, entryY);
            valueLabel.Properties.Appearance.BackColor = Color.White;
            valueLabel.Properties.Appearance.Options.UseBackColor = true;
            valueLabel.Properties.BorderStyle = BorderStyles.NoBorder;
            valueLabel.Properties.ScrollBars = ScrollBars.None;
            valueLabel.Properties.ReadOnly = true;
            valueLabel.Size = new(valueLabelWidth, valueLabelHeight);
            valueLabel.Properties.WordWrap = true;
            // This replaces the single-line EditValue set above with every line in the list.
            valueLabel.Lines = this.Lines.ToArray();
            panel.Controls.Add(labelName);
            panel.Controls.Add(valueLabel);

            // The next row starts below the taller of the two controls, plus a 7-pixel gap.
            entryY += Math.Max(labelName.Size.Height, valueLabel.Size.Height) + 7;
            return entryY;
        }

        /// <summary>
        /// Builds an unparented, right-aligned name label at x 6 with a fixed height of 13. Text
        /// that does not fit in labelWidth is cut off with an ellipsis.
        /// </summary>
        protected LabelControl RenderName(int entryY, int labelWidth)
        {
            // Create label for "Name" property using a gray text color.
            var labelName = new LabelControl
            {
                Appearance =
                {
                    ForeColor = Color.DimGray,
                    Options =
                    {
                        UseForeColor = true,
                        UseTextOptions = true
                    },
                    TextOptions = { HAlignment = HorzAlignment.Far }
                },
                AutoSizeMode = LabelAutoSizeMode.None,
                AutoEllipsis = true,
                Location = new(6, entryY),
                Size = new(labelWidth, 13),
                Text = this.Name,
            };
            return labelName;
        }

        protected int CalculateWidth(Graphics graphics, Font font, string lineText)
        {
            // The measured width is rounded up, so the control is never narrower than the text.
            var length = (int)Math.Ceiling(graphics.MeasureString(lineText, font).Width);
            return length;
        }

        protected int CalculateHeight(Graphics graphics, Font font, string lineText, int width)
        {
            var size = graphics.MeasureString(lineText, font);
            // Text that fits on one line returns a single line's height. Longer text is estimated
            // as width ratio plus one line: 250 pixels of text in a width of 100 at a line height
            // of 13 gives (2.5 + 1) * 13 = 45.5, which rounds to 46.
            if (size.Width < width)
                return (int)size.Height;
            return (int)Math.Round(((size.Width / width) + 1) * size.Height);
        }

    }

}

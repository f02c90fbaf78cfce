/*
 * Draws a labeled flat progress bar in a fixed light green that shows PercentComplete. The bar
 * takes a third of the space right of the label, within fixed limits, and the method returns the y
 * for the next row.
 */
using System;
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ProjectPercentCompleteViewEntry : ViewEntry
    {
        public int PercentComplete;

        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            // No row is drawn when Name is empty or Lines has no entries, and entryY comes back
            // unchanged.
            if (string.IsNullOrEmpty(Name) || Lines.Count == 0)
            {
                return entryY;
            }
            int labelWidth = 100;
            int padding = 16;
            var minusValue = 1;

            var lbl = RenderName(entryY, labelWidth);
            var progressBar = new ProgressBarControl();
            progressBar.Properties.ShowTitle = true;
            progressBar.Properties.BorderStyle = BorderStyles.Simple;
            progressBar.Properties.EndColor = Color.FromArgb(165, 223, 156);
            progressBar.Properties.LookAndFeel.Style = LookAndFeelStyle.Flat;
            progressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            progressBar.Properties.ProgressPadding = new System.Windows.Forms.Padding(1);
            progressBar.Properties.ProgressViewStyle = ProgressViewStyle.Solid;
            progressBar.Properties.StartColor = Color.FromArgb(165, 223, 156);
            progressBar.Text = PercentComplete.ToString(System.Globalization.CultureInfo.InvariantCulture);
            progressBar.Location = new Point(labelWidth + padding, entryY - minusValue);

            // The width is a third of the room left after the label, padding and 16 pixels, raised
            // to 120 and capped at 250. blockWidth 600 gives 156, blockWidth 300 gives 56 raised
            // to 120, blockWidth 200 gives only 68 because 120 would not fit, and blockWidth 1000
            // gives 289 capped to 250.
            int progressBarWidth = (blockWidth - (labelWidth + padding) - 16) / 3;
            if (progressBarWidth < 120)
            {
                progressBarWidth = Math.Min(120, blockWidth - (labelWidth + padding) - 16);
            }
            if (progressBarWidth > 250)
            {
                progressBarWidth = 250;
            }
            progressBar.Size = new Size(progressBarWidth, progressBar.Size.Height);

            panel.Controls.Add(lbl);
            panel.Controls.Add(progressBar);

            // The row advance uses only the bar height, not the label's.
            entryY += progressBar.Size.Height + 7;
            return entryY;
        }
    }
}

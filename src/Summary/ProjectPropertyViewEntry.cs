/*
 * Renders a project property as a gray name label and a value label with an icon picked by
 * property type, placed to the right of the name column in a panel. If no icon index is set, it
 * uses the base class's multi-line layout instead. Otherwise it adds both controls and returns the
 * Y offset for the next entry, measured from the wrapped value text.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Icon;

namespace PELDEBEX.Client.Entity.Summary
{

    /// <summary>
    ///     Used to present project properties with an icon and single string.
    /// </summary>
    public class ProjectPropertyViewEntry : ViewEntry
    {

        /// <summary>
        ///     The index of the icon, in the
        ///     <see cref="ControlIconList.ImageList" />.
        /// </summary>
        public int IconIndex;
        /// <summary>
        ///     the type of the property in <see cref="T:PELDEBEX.ServerCluster.Entity.ProjectPropertyType" />.
        ///     Used to calculate the icon index.
        /// </summary>
        public ProjectPropertyType PropertyType;

        /// <inheritdoc />
        public ProjectPropertyViewEntry()
        {
            // A value of -1 means "no icon", and RenderViewEntry then uses the base layout.
            IconIndex = -1;
        }

        /// <inheritdoc />
        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            if (IconIndex == -1)
                return base.RenderViewEntry(blockWidth, panel, entryY);
            // An empty name or an empty line list adds no controls and returns entryY unchanged,
            // so the next entry takes this slot.
            if (string.IsNullOrEmpty(this.Name) || this.Lines.Count == 0)
                return entryY;

            const int labelWidth = 100;
            const int iconWidth = 16;
            // The value label is placed this many pixels above entryY.
            const int labelHeightMargin = 3; // deficit in calculated vs displayed sizes.
            var labelName = RenderName(entryY, labelWidth);

            // The stored IconIndex goes through a different ControlIconList lookup by type:
            // Priority and Status have their own lookups, and any other type uses the project type
            // lookup.
            LabelControl propertyValue = new()
            {
                Appearance =
                {
                    ImageList = ControlIconList.ImageList,
                    ImageIndex = PropertyType == ProjectPropertyType.Priority
                        ? ControlIconList.GetPriorityIconIndex(IconIndex)
                        : PropertyType == ProjectPropertyType.Status
                            ? ControlIconList.GetStatusIconIndex(IconIndex)
                            : ControlIconList.GetProjectTypeIconIndex(IconIndex, false),
                },
                ImageAlignToText = ImageAlignToText.LeftCenter,
            };
            // For example, a blockWidth of 400 leaves 400 - (100 + 16) - 6 = 278 pixels for the
            // value.
            var labelWidth2 = blockWidth - (labelWidth + iconWidth) - 6;
            propertyValue.Width = labelWidth2;
            propertyValue.AutoSizeMode = LabelAutoSizeMode.Vertical;
            // Only the first line is shown, and any further lines are ignored in this layout.
            propertyValue.Text = this.Lines[0];
            propertyValue.Location = new Point(labelWidth + iconWidth, entryY - labelHeightMargin);
            propertyValue.Appearance.BackColor = Color.White;
            propertyValue.Appearance.Options.UseBackColor = true;
            propertyValue.BorderStyle = BorderStyles.NoBorder;

            panel.Controls.Add(labelName);
            panel.Controls.Add(propertyValue);
            using (var graphics = propertyValue.CreateGraphics())
            {
                // The text is measured at 20 pixels less than the label width, and a 7-pixel gap
                // is added, which gives the next entry's Y.
                SizeF size = graphics.MeasureString(propertyValue.Text, propertyValue.Font, propertyValue.Width - 20);
                entryY += (int)size.Height + 7;
            }

            return entryY;
        }

    }

}

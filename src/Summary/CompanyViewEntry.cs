/*
 * Renders one company row in a summary panel. The row has a caption label from the base class, the
 * company name as a borderless hyperlink at x=116 and, when ShowDateRange is set, a date-range
 * control placed either below or beside the link. RenderViewEntry adds these controls to the given
 * panel and returns the y coordinate where the next entry starts, so the caller passes each result
 * into the next entry's call. Clicking the link starts a background task that looks up the company
 * item. It then raises two shell actions: the first shows the navigation bar item, the second
 * selects the item in the business panel.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;

#endregion

namespace PELDEBEX.Client.Entity.Summary
{
    public class CompanyViewEntry : ViewEntry
    {
        #region Fields

        /// <summary>
        /// Starts as an empty list and is passed unchanged to the date-range control; the setter
        /// swaps the reference itself.
        /// </summary>
        private IList<ContactToCompanyDateRange> m_dateRanges;

        #endregion

        #region Constructors

        public CompanyViewEntry()
        {
            m_dateRanges = new List<ContactToCompanyDateRange>();
        }

        #endregion

        #region Properties

        public string Company { get; set; }

        public Guid CompanyId { get; set; }

        public bool ShowDateRange { get; set; }

        public Guid ContactId { get; set; }

        public IList<ContactToCompanyDateRange> DateRanges
        {
            get { return m_dateRanges; }
            set { m_dateRanges = value; }
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Returns entryY advanced by the row height or heights plus 7 pixels; returns it
        /// unchanged, adding no controls, when Company is null or empty.
        /// </summary>
        public override int RenderViewEntry(
            int blockWidth,
            PanelControl panel,
            int entryY)
        {
            if (string.IsNullOrEmpty(Company))
            {
                return entryY;
            }

            var label = RenderName(entryY, 100);

            // Placed 2 pixels above entryY relative to the label.
            var hyperlink = new HyperLinkEdit { EditValue = Company, Location = new Point(116, entryY - 2) };
            hyperlink.Properties.Appearance.BackColor = Color.Transparent;
            hyperlink.Properties.Appearance.Options.UseBackColor = true;
            hyperlink.Properties.BorderStyle = BorderStyles.NoBorder;
            // Wrap width for measuring: the block less the 116-pixel offset and a 6-pixel right
            // margin, e.g. blockWidth 500 gives 378.
            var hyperlinkWidth = blockWidth - 116 - 6;
            using (var g = hyperlink.CreateGraphics())
            {
                var hyperlinkHeight = CalculateHeight(g, hyperlink.Font, Company, hyperlinkWidth);
                // The link is sized to the measured text plus 2 pixels, not to the full width, and
                // that width decides where the date ranges can start.
                var hyperlinkTextWidth = CalculateWidth(g, hyperlink.Font, Company) + 2;
                hyperlink.Size = new Size(hyperlinkTextWidth, hyperlinkHeight);
            }
            hyperlink.TabIndex = 0;
            hyperlink.OpenLink += OnCompanyLinkOpen;

            panel.Controls.Add(label);
            panel.Controls.Add(hyperlink);

            if (ShowDateRange)
            {
                // Space left to the right of the link after both margins and a 16-pixel gap;
                // blockWidth 500 with a 150-wide link gives 500-6-116-166 = 212.
                var dateRangeWidth = blockWidth - 6 - 116 - (hyperlink.Size.Width + 16);
                // Below 3000 the ranges get their own row under the link, as 212 from the example
                // does; side by side needs blockWidth of at least 3138 plus the link width.
                if (dateRangeWidth < 3000)
                {
                    //DateRange below the Hyperlink
                    entryY += Math.Max(label.Size.Height, hyperlink.Size.Height) + 3;
                    // Indented to x=122, 6 pixels past the link's left edge.
                    var dateRangeX = 116 + 6;
                    var dateRangeY = entryY;
                    var dateRangeW = blockWidth - dateRangeX - 6;
                    var dataRanges = CreateDataRanges(dateRangeX, dateRangeY, dateRangeW);
                    panel.Controls.Add(dataRanges);
                    // The 3-pixel gap was already added above, so only the control's height is
                    // added here.
                    entryY += dataRanges.Height;
                }
                else
                {
                    //DateRange next to the Hyperlink
                    var dateRangeX = 116 + 6 + hyperlink.Size.Width + 16;
                    var dateRangeY = entryY;
                    // Keeps a 6-pixel right margin.
                    var dateRangeW = dateRangeWidth - 6;
                    var dataRanges = CreateDataRanges(dateRangeX, dateRangeY, dateRangeW);
                    panel.Controls.Add(dataRanges);
                    // Side by side, the row is as tall as the tallest of label, link and ranges.
                    entryY += Math.Max(label.Size.Height, Math.Max(hyperlink.Size.Height, dataRanges.Size.Height));
                }
            }
            else
            {
                entryY += Math.Max(label.Size.Height, hyperlink.Size.Height);
            }

            // Fixed spacing before the next entry.
            entryY += 7;

            return entryY;
        }

        private void OnCompanyLinkOpen(object sender, OpenLinkEventArgs e)
        {
            // Marks the click as handled, so the editor does not try to open the company name as a
            // link itself.
            e.Handled = true;
            // The lookup and actions run on a thread-pool task, so the handler returns without
            // waiting for them.
            Task.Factory.StartNew(() => 
                    ShowPanel(EntityType.Company, CompanyId));
        }

        private void ShowPanel(EntityType entityType, Guid entityId)
        {
            var entity = new PELDEBEX.ServerCluster.Object.Entity(entityType, entityId);
            var entityItem = CommonDB.GetEntityItem(entity);

            var args = new SelectItemsArgs(entityType, new[] { entityItem });

            // The navigation bar item for the converted entity type is shown first, then the
            // looked-up item is selected in the business panel.
            Actions.PerformAction(Strings.Scope_ShellView,
                                  Strings.Action_UI_ShowNavBarItem,
                                  this,
                                  new ShowNavBarItemArgs(Framework.Main.Shell.Types.Utils.ConvertEntityType(entityType)));

            Actions.PerformAction(Strings.Action_Scope_UI_SelectItem_BusinessPanel,
                                  Strings.Action_UI_SelectItem,
                                  this,
                                  args);
        }

        Control CreateDataRanges(int x, int y, int width)
        {
            // Passes EntityType.Contact with both ids and the DateRanges list; the contact entry
            // passes EntityType.Company here instead.
            var dimension = new CtrlDataRanges(
                EntityType.Contact,
                ContactId,
                CompanyId,
                DateRanges,
                width);
            dimension.Location = new Point(x, y);
            // Tab order follows the link, which has index 0.
            dimension.TabIndex = 1;

            return dimension;
        }

        #endregion
    }
}

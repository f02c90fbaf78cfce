/*
 * Renders one contact row in a summary panel with the same layout as the company entry. The row
 * has a base-class caption label, the contact name as a hyperlink at x=116 and optional date
 * ranges below or beside it. RenderViewEntry adds the controls to the panel and returns the next
 * free y coordinate, which is unchanged when Contact is null or empty. Clicking the name starts a
 * background task that resolves the contact item, shows its navigation bar item and then selects
 * the item in the business panel.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ContactViewEntry : ViewEntry
    {
        /// <summary>
        /// Starts empty; the DateRanges setter replaces the reference, and CreateDateRanges passes
        /// whatever it holds.
        /// </summary>
        private IList<ContactToCompanyDateRange> m_dateRanges;

		public ContactViewEntry()
		{
			this.m_dateRanges = new List<ContactToCompanyDateRange>();
		}

		public string Contact { get; set; }

		public Guid ContactId { get; set; }

		public bool ShowDateRange { get; set; }

		public Guid CompanyId { get; set; }

		public IList<ContactToCompanyDateRange> DateRanges
		{
			get
			{
				return this.m_dateRanges;
			}
			set
			{
				this.m_dateRanges = value;
			}
		}

		/// <summary>
		/// Result is entryY plus the row height or heights plus 7 pixels; the caller uses it as the
		/// y for the next entry.
		/// </summary>
		public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
		{
			if (string.IsNullOrEmpty(this.Contact))
			{
				return entryY;
			}
			LabelControl labelControl = base.RenderName(entryY, 100);
			HyperLinkEdit hyperLinkEdit = new HyperLinkEdit
			{
				EditValue = this.Contact,
				Location = new Point(116, entryY - 2)
			};
			hyperLinkEdit.Properties.Appearance.BackColor = Color.Transparent;
			hyperLinkEdit.Properties.Appearance.Options.UseBackColor = true;
			hyperLinkEdit.Properties.BorderStyle = BorderStyles.NoBorder;
			// Wrap width for the height measurement: block width less the 116-pixel offset and the
			// 6-pixel margin.
			int width = blockWidth - 116 - 6;
			int num;
			int num2;
			using (Graphics g = hyperLinkEdit.CreateGraphics())
			{
				num = CalculateHeight(g, hyperLinkEdit.Font, this.Contact, width);
				// num is the wrapped text height and num2 the text width plus 2; the link is sized
				// to these, not to the full width.
				num2 = CalculateWidth(g, hyperLinkEdit.Font, this.Contact) + 2;
			}
			hyperLinkEdit.Size = new Size(num2, num);
			hyperLinkEdit.TabIndex = 0;
			hyperLinkEdit.OpenLink += OnContactLinkOpen;
			panel.Controls.Add(labelControl);
			panel.Controls.Add(hyperLinkEdit);
            if (this.ShowDateRange)
            {
                // Width remaining beside the link after a 16-pixel gap; a 400-wide block with a
                // 100-wide link gives 400-6-116-116 = 162.
                int num3 = blockWidth - 6 - 116 - (hyperLinkEdit.Size.Width + 16);
                // 162 is below 3000, so that example stacks the ranges under the link at x=122,
                // after adding the row height plus 3.
                if (num3 < 3000)
                {
                    entryY += Math.Max(labelControl.Size.Height, hyperLinkEdit.Size.Height) + 3;
                    int x = 122;
                    int num4 = entryY;
                    int width2 = blockWidth - x - 6;
                    Control control = CreateDateRanges(x, num4, width2);
                    panel.Controls.Add(control);
                    entryY += control.Height;
                }
                else
                {
                    // Starts 16 pixels past the link's right edge: 122 + link width + 16.
                    int x2 = 122 + hyperLinkEdit.Size.Width + 16;
                    int num5 = entryY;
                    int width3 = num3 - 6;
                    Control control = CreateDateRanges(x2, num5, width3);
                    panel.Controls.Add(control);
                    // Beside the link, the row takes the height of the tallest of the three
                    // controls.
                    entryY += Math.Max(labelControl.Size.Height, Math.Max(hyperLinkEdit.Size.Height, control.Size.Height));
                }
            }
            else
            {
                entryY += Math.Max(labelControl.Size.Height, hyperLinkEdit.Size.Height);
            }
            // Fixed spacing before the next entry.
            entryY += 7;
            return entryY;
		}

		private void OnContactLinkOpen(object sender, OpenLinkEventArgs e)
		{
			// Handled stops the editor's own link handling.
			e.Handled = true;
			// Runs on a thread-pool task so the click handler returns at once.
			Task.Factory.StartNew(delegate
				{
					ShowPanel(EntityType.Contact, ContactId);
				});
		}

		private void ShowPanel(EntityType entityType, Guid entityId)
		{
			PELDEBEX.ServerCluster.Object.Entity entity = new PELDEBEX.ServerCluster.Object.Entity(entityType, entityId);
			var args = new SelectItemsArgs(entityType, new[] { CommonDB.GetEntityItem(entity) });
			// Shows the navigation bar item first, then selects the looked-up item in the business
			// panel.
			Actions.PerformAction(Strings.Scope_ShellView, Strings.Action_UI_ShowNavBarItem, this, new ShowNavBarItemArgs(Framework.Main.Shell.Types.Utils.ConvertEntityType(entityType)));
			Actions.PerformAction(Strings.Action_Scope_UI_SelectItem_BusinessPanel, Strings.Action_UI_SelectItem, this, args);
		}

		Control CreateDateRanges(int x, int y, int width)
		{
			// Passes EntityType.Company with both ids, the reverse of the company entry's
			// EntityType.Contact.
			var dimension = new CtrlDataRanges(
				EntityType.Company,
				ContactId,
				CompanyId,
				DateRanges,
				width);
            dimension.Location = new Point(x, y);
            dimension.TabIndex = 1;

            return dimension;
		}
	}
}

/*
 * Renders a category as a label plus a borderless, transparent hyperlink on a summary panel, and
 * turns a click on the link into navigation to that category. RenderViewEntry adds both controls
 * at the given y and returns the next free y. The link's OpenLink event feeds Click, which hands
 * the work to a background task that looks the category up in the shared cache and asks the shell
 * to show and activate it. Category decides whether anything is drawn; CategoryId decides where a
 * click goes.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity.Summary
{
    public class CategoryViewEntry : ViewEntry
    {
        public string Category { get; set; }
        public Guid CategoryId { get; set; }

        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            // An empty or null Category draws nothing and returns entryY unchanged, so the next
            // entry takes this row.
            if (string.IsNullOrEmpty(Category))
            {
                return entryY;
            }

            var lbl = RenderName(entryY, 100);

            var txt = new HyperLinkEdit()
            {
                EditValue = Category,
                Location = new Point(116, entryY - 2)
            };
            txt.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            txt.Properties.Appearance.Options.UseBackColor = true;
            txt.Properties.BorderStyle = BorderStyles.NoBorder;

            // The link starts at x=116 and keeps 6 pixels free on the right, so blockWidth 400
            // gives a measuring limit of 278.
            var maximumWidth = blockWidth - 116 - 6;
            int height;
            int width;
            using (Graphics g = txt.CreateGraphics())
            {
                height = CalculateHeight(g, txt.Font, Category, maximumWidth);
                // Both sizes are measured with the link control's own graphics and font, and the
                // width gets 2 extra pixels.
                width = CalculateWidth(g, txt.Font, Category) + 2;

            }

            txt.Size = new Size(width, height);
            txt.TabIndex = 0;
            txt.OpenLink += Click;

            panel.Controls.Add(lbl);
            panel.Controls.Add(txt);

            entryY += System.Math.Max(lbl.Size.Height, txt.Size.Height) + 7;
            return entryY;
        }

        void Click(object sender, OpenLinkEventArgs e)
        {
            // Marking the event handled keeps the editor from processing the link itself, so only
            // the navigation below runs.
            e.Handled = true;
            Task.Factory.StartNew(() =>
            {
                NavigateToEntity(EntityType.Category, CategoryId);
            });
        }

        void NavigateToEntity(EntityType entityType, Guid id)
        {
            var entity = new ServerCluster.Object.Entity(entityType, id);
            var item = Access.Cache.Shared.CommonDB.GetEntityItem(entity);

            var selectArgs = new SelectItemsArgs(entityType, new[] { item });

            // The navigation bar for the converted entity type is shown first, then the cached
            // item is activated.
            Framework.Actions.PerformAction(Actions.Shell_Ribbon, Actions.ShowNavBarItem, this, new ShowNavBarItemArgs(Framework.Main.Shell.Types.Utils.ConvertEntityType(entityType)));
            Framework.Actions.PerformAction(Actions.Commmon_ActivateItems_Funtion, Actions.Common_ActivateItems, this, selectArgs);
        }
    }
}

/*
 * Renders a project reference as a gray name label and a clickable hyperlink that shows the
 * project name. Clicking the link starts a background task. The task looks up the cached item for
 * ProjectId, activates the matching navigation bar entry, and then sends a select action with that
 * item to the business objects frame. Rendering returns the Y offset below the taller of the two
 * controls.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using Action = PELDEBEX.Client.Framework.Actions.Action;
using EventArgs = PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs.SelectItemsArgs;

namespace PELDEBEX.Client.Entity.Summary
{

    /// <summary>
    ///     Project reference+link entry in a flat view.
    /// </summary>
    public class ProjectViewEntry : ViewEntry
    {

        /// <summary>
        ///     Id of the project.
        /// </summary>
        public Guid   ProjectId
        {
            get;
            set;
        }

        /// <summary>
        ///     name of the project.
        /// </summary>
        public string Project
        {
            get;
            set;
        }


        /// <inheritdoc />
        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            // Only the name is checked, so an entry with an empty ProjectId still renders a link.
            if (string.IsNullOrEmpty(this.Project))
                return entryY;

            // The name column is fixed at 100 pixels, and the link starts at x 116.
            var labelName = this.RenderName(entryY, 100);

            // Create Project link
            var linkLabel = new HyperLinkEdit
            {
                EditValue = this.Project,
                Location = new(116, entryY - 2),
                Properties = { Appearance = { BackColor = Color.Transparent, Options = { UseBackColor = true } }, BorderStyle = BorderStyles.NoBorder }
            };
            // This is the wrap width for the link text, from its left edge at 116 to 6 pixels
            // short of the block edge.
            var labelWidth2 = blockWidth - 116 - 6;
            int labelWidth, labelHeight;
            using (var graphics = linkLabel.CreateGraphics())
            {
                // The height comes from the wrapped estimate at labelWidth2. The width comes from
                // the unwrapped text plus 2 pixels, so a long name gets the height of several
                // lines but the width of one line.
                labelHeight = this.CalculateHeight(graphics, linkLabel.Font, this.Project, labelWidth2);
                labelWidth = this.CalculateWidth(graphics, linkLabel.Font, this.Project) + 2;
            }
            linkLabel.Size = new(labelWidth, labelHeight);
            linkLabel.TabIndex = 0;
            linkLabel.OpenLink += this.OnOpenLinkProject;
            panel.Controls.Add(labelName);
            panel.Controls.Add(linkLabel);

            entryY += Math.Max(labelName.Size.Height, linkLabel.Size.Height) + 7;
            return entryY;
        }

        #region Handlers
        private void OnOpenLinkProject(object sender, OpenLinkEventArgs e)
        {
            // Setting Handled to true stops the editor's own link opening, so only the selection
            // below runs.
            e.Handled = true;
            // The selection runs on a task-pool thread and does not block the click handler.
            Task.Factory.StartNew(() => SelectProject(EntityType.Project, this.ProjectId));
        }

        private void SelectProject(EntityType entityType, Guid id)
        {
            var entity = new PELDEBEX.ServerCluster.Object.Entity(entityType, id);
            var item = Client.Access.Cache.Shared.CommonDB.GetEntityItem(entity);
            var selectArgs = new EventArgs(entityType, new[] { item });

            // The navigation bar entry for the converted entity type is activated first. The
            // select action that carries the cached item is sent after it.
            Framework.Actions.PerformAction(Action.cgCommonFrame, Action.cgactNavbar_Activate, this, new PELDEBEX.Client.Framework.Main.Shell.EventArgs.ShowNavBarItemArgs(Client.Framework.Main.Shell.Types.Utils.ConvertEntityType(entityType)));
            Framework.Actions.PerformAction(Action.cgBusinessObjects, Action.cgactBusinessObjects_Select, this, selectArgs);
        }
        #endregion

    }

}

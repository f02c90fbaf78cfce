/*
 * Shows the main window: a list of sections, the entities of the chosen section, and a summary
 * panel. Choosing a section reloads the entity list, and choosing an entity sends it to the
 * summary module as a list of zero or one items. The form registers itself with the module
 * registry and answers two actions through SupportedActions: one selects a section and one selects
 * an entity by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;

namespace PELDEBEX.Client.Shell
{
    // The main window: the four sections, the entities of the chosen one, and the summary page.
    public class FrmMain : BaseForm, IModule
    {
        private const string SummaryModule = "Entity.EntitySummary.Modules.ctrlEntitySummary";

        private readonly SupportedActions m_actions = new SupportedActions();
        private readonly ListBox m_lstSections = new ListBox { Dock = DockStyle.Left, Width = 120, IntegralHeight = false };
        private readonly ListBox m_lstEntities = new ListBox { Dock = DockStyle.Left, Width = 220, IntegralHeight = false, DisplayMember = "Name" };
        private readonly CtrlEntitySummary m_summary = new CtrlEntitySummary { Dock = DockStyle.Fill };

        public FrmMain()
        {
            Text = "Entity summary";
            Size = new System.Drawing.Size(1200, 800);
            // Docking runs from the last control added to the first. The sections list therefore
            // takes the far left, the entities list sits beside it, and the summary, added first,
            // fills the rest.
            Controls.Add(m_summary);
            Controls.Add(m_lstEntities);
            Controls.Add(m_lstSections);

            m_lstSections.Items.AddRange(Enum.GetValues(typeof(NavBarEntityType)).Cast<object>().ToArray());
            m_lstSections.SelectedIndexChanged += (s, e) => LoadEntities();
            m_lstEntities.SelectedIndexChanged += (s, e) => ShowSummary();

            m_actions.Add(Actions.ShowNavBarItem, ShowNavBarItem);
            m_actions.Add(Actions.Common_ActivateItems, SelectItems);
            ModuleInfoCollection.InstanceOf().Register(Actions.Shell_Ribbon, this);
            ModuleInfoCollection.InstanceOf().Register(Actions.Commmon_ActivateItems_Funtion, this);
            // Set last because this raises SelectedIndexChanged, which loads the first section and
            // its summary; the handlers and registrations must already exist.
            m_lstSections.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the constructor's registrations, but only on the disposing path.
                ModuleInfoCollection.InstanceOf().Unregister(this);
            }
            base.Dispose(disposing);
        }

        public bool SupportsAction(string key)
        {
            return m_actions.Supports(key);
        }

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            return m_actions.Perform(key, sender, e);
        }

        private void LoadEntities()
        {
            IEnumerable<IEntityItem> items;
            switch ((NavBarEntityType)m_lstSections.SelectedItem)
            {
                case NavBarEntityType.Contacts: items = ContactDB.GetAll(); break;
                case NavBarEntityType.Companies: items = CompanyDB.GetAll(); break;
                case NavBarEntityType.Projects: items = ProjectDB.GetAll(); break;
                // Any section other than the three named ones reads categories.
                default: items = CategoryDB.GetAll(); break;
            }
            m_lstEntities.Items.Clear();
            m_lstEntities.Items.AddRange(items.Cast<object>().ToArray());
            // After a reload nothing is selected, so this sends an empty list and clears the
            // summary.
            ShowSummary();
        }

        private void ShowSummary()
        {
            var selected = m_lstEntities.SelectedItem as IEntityItem;
            var entities = selected == null ? new List<IEntityItem>() : new List<IEntityItem> { selected };
            Actions.PerformAction(SummaryModule, ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, this, new MultiEntityArgs(entities));
        }

        private EventArgs ShowNavBarItem(string key, object sender, EventArgs e)
        {
            // Throws InvalidCastException for other argument types. Choosing the section already
            // selected raises no change event, so nothing reloads.
            m_lstSections.SelectedItem = ((ShowNavBarItemArgs)e).NavBarItem;
            return null;
        }

        private EventArgs SelectItems(string key, object sender, EventArgs e)
        {
            var wanted = ((SelectItemsArgs)e).Items.FirstOrDefault(i => i != null);
            // Matches by Id against the listed items. If no request is non-null or the id is not
            // listed, the index is -1 and nothing happens.
            var index = m_lstEntities.Items.Cast<IEntityItem>().ToList().FindIndex(i => wanted != null && i.Id == wanted.Id);
            if (index >= 0 && index == m_lstEntities.SelectedIndex)
            {
                // Setting SelectedIndex to its current value raises no event, so the summary is
                // refreshed directly. For list [A, B, C] with B selected, requesting B lands here,
                // while requesting C sets index 2 and the event shows it.
                ShowSummary();
            }
            else if (index >= 0)
            {
                m_lstEntities.SelectedIndex = index;
            }
            return null;
        }
    }
}

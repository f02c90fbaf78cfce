/*
 * Drives the real main window end to end, with a fresh window for each test. The constructor
 * starts the window and reads its section list, entity list and summary control by private field
 * name. Dispose closes the window again. Tests choose entities or click links on the summary, then
 * wait until the entity selection and the summary caption agree. Clicking a link must also move
 * the section list to the linked entity's type.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Shell;
using Xunit;

namespace EntitySummary.Tests
{
    public class MainWindowTests : IDisposable
    {
        private readonly FrmMain m_frmMain;
        private readonly ListBox m_sections;
        private readonly ListBox m_entities;
        private readonly CtrlEntitySummary m_summary;

        public MainWindowTests()
        {
            // The three controls are read by field name, so these strings must match the form's
            // private field names or construction fails.
            m_frmMain = TestSupport.StartMainWindow();
            m_sections = TestSupport.Field<ListBox>(m_frmMain, "m_lstSections");
            m_entities = TestSupport.Field<ListBox>(m_frmMain, "m_lstEntities");
            m_summary = TestSupport.Field<CtrlEntitySummary>(m_frmMain, "m_summary");
        }

        public void Dispose()
        {
            m_frmMain.Dispose();
        }

        /// <summary>
        /// Read fresh on every access, so each check sees the caption as it is now rather than a
        /// snapshot.
        /// </summary>
        private string Caption => TestSupport.Field<TextEdit>(m_summary, "textCaption").Text;

        /// <summary>
        /// The null-conditional makes this null when nothing is selected, which the wait conditions
        /// treat as a mismatch.
        /// </summary>
        private string Selected => ((EntityItemBase)m_entities.SelectedItem)?.Name;

        [Fact]
        public void ChoosingAnEntityOfEachSectionShowsItsSummary()
        {
            // Each Choose switches the section and picks the entity by name. A contact's caption
            // wraps the name in title and position, while the other types show the name alone.
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            Assert.Equal("Dr. Ann Lee CTO", Caption);
            TestSupport.Choose(m_frmMain, NavBarEntityType.Companies, "Acme Corp");
            Assert.Equal("Acme Corp", Caption);
            TestSupport.Choose(m_frmMain, NavBarEntityType.Projects, "Website relaunch");
            Assert.Equal("Website relaunch", Caption);
            TestSupport.Choose(m_frmMain, NavBarEntityType.Categories, "VIP");
            Assert.Equal("VIP", Caption);

            // Clearing the selection empties the caption asynchronously, so the test waits for it
            // instead of asserting at once.
            m_entities.SelectedItem = null;
            TestSupport.WaitFor(() => Caption == "");
        }

        [Fact]
        public void LinksOnTheSummarySwitchSectionAndShowThatEntity()
        {
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            // The link text is a category path with a backslash between levels. Clicking it must
            // select the leaf category and switch to the categories section.
            TestSupport.ClickLink(m_summary, "Customers\\VIP");
            TestSupport.WaitFor(() => Selected == "VIP" && Caption == "VIP");
            Assert.Equal(NavBarEntityType.Categories, m_sections.SelectedItem);

            // Goes back to the contact so the next link is clicked on the contact's summary, not
            // the category's.
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");

            TestSupport.ClickLink(m_summary, "Website relaunch");
            TestSupport.WaitFor(() => Selected == "Website relaunch" && Caption == "Website relaunch");
            Assert.Equal(NavBarEntityType.Projects, m_sections.SelectedItem);

            // Each following link is clicked on whatever page the previous link opened, so the
            // order of these steps matters.
            TestSupport.ClickLink(m_summary, "Acme Corp");
            TestSupport.WaitFor(() => Selected == "Acme Corp" && Caption == "Acme Corp");
            Assert.Equal(NavBarEntityType.Companies, m_sections.SelectedItem);

            TestSupport.ClickLink(m_summary, "Carl Moss");
            // A contact's caption carries title and position around the name, hence Contains
            // rather than equality.
            TestSupport.WaitFor(() => Selected == "Carl Moss" && Caption.Contains("Carl Moss"));
            Assert.Equal(NavBarEntityType.Contacts, m_sections.SelectedItem);
        }
    }
}

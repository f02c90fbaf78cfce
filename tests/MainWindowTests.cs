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
            // As Program.Main builds it.
            TestSupport.Start();
            m_frmMain = new FrmMain();
            PELDEBEX.Client.Global.Global.FrmMain = m_frmMain;
            m_frmMain.Show();
            m_sections = TestSupport.Field<ListBox>(m_frmMain, "m_lstSections");
            m_entities = TestSupport.Field<ListBox>(m_frmMain, "m_lstEntities");
            m_summary = TestSupport.Field<CtrlEntitySummary>(m_frmMain, "m_summary");
        }

        public void Dispose()
        {
            m_frmMain.Dispose();
        }

        private string Caption => TestSupport.Field<TextEdit>(m_summary, "textCaption").Text;

        private string Selected => ((EntityItemBase)m_entities.SelectedItem)?.Name;

        private void Choose(NavBarEntityType section, string name)
        {
            m_sections.SelectedItem = section;
            m_entities.SelectedItem = m_entities.Items.Cast<EntityItemBase>().First(i => i.Name == name);
            TestSupport.WaitForSummary(m_summary);
        }

        private void Wait(Func<bool> condition)
        {
            try { TestSupport.WaitFor(condition); }
            catch (Exception) { throw new Exception(Selected + "|" + Caption + "|" + m_sections.SelectedItem + "|" + string.Join(",", TestSupport.All(m_summary).OfType<LinkLabel>().Select(l => l.Text))); }
        }

        [Fact]
        public void ChoosingAnEntityOfEachSectionShowsItsSummary()
        {
            Choose(NavBarEntityType.Contacts, "Ann Lee");
            Assert.Equal("Dr. Ann Lee CTO", Caption);
            Choose(NavBarEntityType.Companies, "Acme Corp");
            Assert.Equal("Acme Corp", Caption);
            Choose(NavBarEntityType.Projects, "Website relaunch");
            Assert.Equal("Website relaunch", Caption);
            Choose(NavBarEntityType.Categories, "VIP");
            Assert.Equal("VIP", Caption);

            m_entities.SelectedItem = null;
            TestSupport.WaitFor(() => Caption == "");
        }

        [Fact]
        public void LinksOnTheSummarySwitchSectionAndShowThatEntity()
        {
            Choose(NavBarEntityType.Contacts, "Ann Lee");
            TestSupport.ClickLink(m_summary, "Customers\\VIP");
            Wait(() => Selected == "VIP" && Caption == "VIP");
            Assert.Equal(NavBarEntityType.Categories, m_sections.SelectedItem);

            Choose(NavBarEntityType.Contacts, "Ann Lee");

            TestSupport.ClickLink(m_summary, "Website relaunch");
            Wait(() => Selected == "Website relaunch" && Caption == "Website relaunch");
            Assert.Equal(NavBarEntityType.Projects, m_sections.SelectedItem);

            TestSupport.ClickLink(m_summary, "Acme Corp");
            Wait(() => Selected == "Acme Corp" && Caption == "Acme Corp");
            Assert.Equal(NavBarEntityType.Companies, m_sections.SelectedItem);

            TestSupport.ClickLink(m_summary, "Carl Moss");
            Wait(() => Selected == "Carl Moss" && Caption.Contains("Carl Moss"));
            Assert.Equal(NavBarEntityType.Contacts, m_sections.SelectedItem);
        }
    }
}

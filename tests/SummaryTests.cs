using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using Xunit;

namespace EntitySummary.Tests
{
    public class SummaryTests
    {
        public SummaryTests()
        {
            TestSupport.Start();
        }

        private static XtraScrollableControl Show(CtrlEntitySummary summary, IEntityItem item)
        {
            Actions.PerformAction("Entity.EntitySummary.Modules.ctrlEntitySummary", ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null,
                new MultiEntityArgs(new List<IEntityItem> { item }));
            var blocks = TestSupport.Field<XtraScrollableControl>(summary, "m_pnlBlocks");
            TestSupport.WaitFor(() => TestSupport.Field<QueryWorker>(summary, "_qw") == null);
            return blocks;
        }

        [Fact]
        public void ContactSummaryShowsHeaderBlocksAndItems()
        {
            using (var summary = new CtrlEntitySummary())
            {
                var ann = ContactDB.GetAll().First(c => c.FirstName == "Ann");
                var blocks = Show(summary, ann);

                Assert.Equal("Dr. Ann Lee CTO", TestSupport.Field<TextEdit>(summary, "textCaption").Text);
                var panels = blocks.Controls.OfType<PanelControl>().ToList();
                Assert.Equal(2, panels.Select(p => p.Location.X).Distinct().Count());
                var texts = panels.SelectMany(TestSupport.All).Select(c => c.Text).ToList();
                Assert.Contains("Acme Corp", texts);
                Assert.Contains("ann.lee@acme.example.com", texts);
                Assert.Single(blocks.Controls.OfType<CtrlItemsView>());
            }
        }
    }
}

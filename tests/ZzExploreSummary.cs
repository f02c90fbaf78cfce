using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using Xunit;
using Xunit.Abstractions;

namespace EntitySummary.Tests
{
    public class ZzExploreSummary
    {
        private readonly ITestOutputHelper m_out;
        public ZzExploreSummary(ITestOutputHelper o) { m_out = o; TestSupport.Start(); }

        void Dump(IEntityItem item)
        {
            using (var summary = new CtrlEntitySummary())
            {
                Actions.PerformAction("Entity.EntitySummary.Modules.ctrlEntitySummary", ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null, new MultiEntityArgs(new List<IEntityItem> { item }));
                TestSupport.WaitForSummary(summary);
                var blocks = TestSupport.Field<XtraScrollableControl>(summary, "m_pnlBlocks");
                m_out.WriteLine("== " + TestSupport.Field<TextEdit>(summary, "textCaption").Text + " width " + blocks.Width);
                foreach (var p in blocks.Controls.OfType<PanelControl>())
                    m_out.WriteLine(p.Location + " " + string.Join("|", TestSupport.All(p).Select(c => c.GetType().Name + ":" + c.Text.Replace("\n", "/").Replace("\r", ""))));
                foreach (var g in blocks.Controls.OfType<CtrlItemsView>())
                    foreach (DataRow r in TestSupport.Field<DataTable>(g, "m_datatable").Rows) m_out.WriteLine("   row " + string.Join(" | ", r.ItemArray));
            }
        }

        [Fact]
        public void Explore()
        {
            foreach (var n in new[] { "Ann Lee", "Mia Cole" }) Dump(ContactDB.GetAll().First(c => c.Name == n));
            foreach (var c in CompanyDB.GetAll()) Dump(c);
            foreach (var c in ProjectDB.GetAll()) Dump(c);
            foreach (var c in CategoryDB.GetAll()) Dump(c);
        }
    }
}

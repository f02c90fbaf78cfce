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
    public class OlderSummaryTests : IDisposable
    {
        private readonly Form m_host = new Form { Width = 900, Height = 800 };
        private readonly ctrlEntitySummary m_summary;
        private readonly ITestOutputHelper m_out;

        public OlderSummaryTests(ITestOutputHelper output)
        {
            m_out = output;
            TestSupport.Start();
            m_summary = new ctrlEntitySummary { Dock = DockStyle.Fill };
            m_host.Controls.Add(m_summary);
            m_host.Show();
        }

        public void Dispose() => m_host.Dispose();

        private void Load(params IEntityItem[] items)
        {
            Actions.PerformAction("Entity.EntitySummary.Modules.ctrlEntitySummary", "Framework.Entity.EntitySummary.Load", null,
                new MultiEntityArgs(items.ToList()));
            TestSupport.WaitFor(() => TestSupport.Field<QueryWorker>(m_summary, "m_queryWorker") == null);
        }

        [Fact]
        public void Explore2x()
        {
            Load(ContactDB.GetAll().First(c => c.Name == "Ann Lee"));
            var fields = TestSupport.Field<XtraScrollableControl>(m_summary, "m_pnlFields");
            var grid = fields.Controls.OfType<ctrlItemsView>().First();
            var g = TestSupport.All(grid).OfType<DataGridView>().First();
            foreach (var subj in new[] { "Call summary", "Contract draft", "Send offer", "Machine retrofit", "Quarterly review", "Question about pricing" })
            {
                var row = g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[1].Value.ToString().StartsWith(subj));
                typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(g, new object[] { new DataGridViewCellEventArgs(1, row.Index) });
                var d = PELDEBEX.Client.Modules.StandInModule.LastDialog;
                m_out.WriteLine(subj + " -> " + d?.Text + ": " + d?.Controls[0].Text.Replace("\r\n", " | "));
                d?.Dispose();
            }
            foreach (DataGridViewRow r in g.Rows) m_out.WriteLine("   row " + string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(x => x.Value)));
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(g, new object[] { new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
            var view = TestSupport.Field<DevExpress.XtraGrid.Views.Grid.GridView>(grid, "m_gvwItems");
            for (int i = 0; i < g.Rows.Count; i++) m_out.WriteLine("   sorted " + view.GetDataRow(i)["ItemType"] + " " + view.GetDataRow(i)["Subject"] + " | " + g.Rows[i].Cells[1].Value);
        }

        [Fact]
        public void Explore()
        {
            foreach (IEntityItem item in new IEntityItem[] { ContactDB.GetAll().First(c => c.Name == "Ann Lee"), CompanyDB.GetAll().First(c => c.Name == "Acme Corp"),
                ProjectDB.GetAll().First(c => c.Name == "Website relaunch"), CategoryDB.GetAll().First(c => c.Name == "VIP") })
            {
                Load(item);
                var full = TestSupport.Field<PanelControl>(m_summary, "m_pnlFull");
                var fields = TestSupport.Field<XtraScrollableControl>(m_summary, "m_pnlFields");
                m_out.WriteLine("== " + TestSupport.Field<Label>(m_summary, "m_lblName").Text + " visible=" + full.Visible);
                foreach (Control c in fields.Controls)
                {
                    m_out.WriteLine(c.GetType().Name + " " + c.Bounds);
                    foreach (Control d in c.Controls) m_out.WriteLine("   " + d.GetType().Name + " " + d.Bounds + " [" + d.Text.Replace("\n", "|").Replace("\r", "") + "]");
                }
                var grid = fields.Controls.OfType<ctrlItemsView>().FirstOrDefault();
                if (grid != null)
                {
                    var g = TestSupport.All(grid).OfType<DataGridView>().First();
                    foreach (DataGridViewRow r in g.Rows) m_out.WriteLine("   row " + string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(x => x.Value)));
                }
            }
            Load();
            m_out.WriteLine("cleared visible=" + TestSupport.Field<PanelControl>(m_summary, "m_pnlFull").Visible);
        }
    }
}

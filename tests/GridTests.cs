using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using Xunit;
using Xunit.Abstractions;

namespace EntitySummary.Tests
{
    public class GridTests
    {
        private readonly ITestOutputHelper m_out;
        public GridTests(ITestOutputHelper o) { m_out = o; TestSupport.Start(); }

        [Fact]
        public void ExploreCurrent()
        {
            using (var host = new Form { Width = 900, Height = 800 })
            {
                var summary = new CtrlEntitySummary { Dock = DockStyle.Fill };
                host.Controls.Add(summary);
                host.Show();
                Actions.PerformAction("Entity.EntitySummary.Modules.ctrlEntitySummary", ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null,
                    new MultiEntityArgs(new List<IEntityItem> { ContactDB.GetAll().First(c => c.Name == "Ann Lee") }));
                TestSupport.WaitForSummary(summary);
                var grid = TestSupport.All(summary).OfType<CtrlItemsView>().First();
                var g = TestSupport.All(grid).OfType<DataGridView>().First();
                m_out.WriteLine(string.Join(" | ", g.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)));
                foreach (DataGridViewRow r in g.Rows) m_out.WriteLine("   row " + string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(x => x.Value)));
                for (int i = 0; i < g.Rows.Count; i++)
                {
                    var subj = g.Rows[i].Cells[1].Value;
                    try
                    {
                        typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { new DataGridViewCellEventArgs(1, i) });
                        m_out.WriteLine(subj + " -> ok, now " + g.Rows[i].Cells[1].Value + " " + g.Rows[i].Cells[3].Value);
                    }
                    catch (Exception e) { m_out.WriteLine(subj + " -> " + e.InnerException?.GetType().Name + " " + e.InnerException?.Message); }
                }
            }
        }
    }
}

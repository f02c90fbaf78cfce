/*
 * Tests the older summary page by loading it through its own action via GridTests.LoadOlder into a
 * host form, plus the mouse-wheel helper of the current page. Load wraps an entity, or nothing, in
 * MultiEntityArgs, optionally with a parent and relation. Blocks and Subjects read the laid-out
 * field panels and the Subject column of the item grid. The tests check layout per entity type,
 * clearing on an empty selection, a stale load that finishes late, how project properties render,
 * how the parent reaches the item query, and wheel scrolling. TestSupport.Start runs before the
 * host form is shown in each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Icon;
using PELDEBEX.ServerCluster.Entity;
using Xunit;

namespace EntitySummary.Tests
{
    // The older page (ctrlEntitySummary) through its own action, and the wheel helper on the current page.
    public class OlderSummaryTests : IDisposable
    {
        /// <summary>
        /// A fixed size gives the column and position checks a stable width to lay out against.
        /// </summary>
        private readonly Form m_host = new Form { Width = 900, Height = 800 };

        public OlderSummaryTests()
        {
            TestSupport.Start();
            m_host.Show();
        }

        public void Dispose() => m_host.Dispose();

        /// <summary>
        /// A null item becomes an empty list, which the page treats as an empty selection. A parent
        /// selects the three-argument MultiEntityArgs with the relation, which defaults to
        /// ChildEntity.
        /// </summary>
        private ctrlEntitySummary Load(IEntityItem item, IEntityItem parent = null, EntityRelationType relation = EntityRelationType.ChildEntity)
        {
            var items = item == null ? new List<IEntityItem>() : new List<IEntityItem> { item };
            return GridTests.LoadOlder(m_host, parent == null ? new MultiEntityArgs(items) : new MultiEntityArgs(items, parent, relation));
        }

        /// <summary>
        /// Only PanelControl children count as field blocks; any other control in the scrollable
        /// panel is ignored.
        /// </summary>
        private static List<PanelControl> Blocks(ctrlEntitySummary page) =>
            TestSupport.Field<XtraScrollableControl>(page, "m_pnlFields").Controls.OfType<PanelControl>().ToList();

        private List<string> Subjects(IEntityItem item, IEntityItem parent = null, EntityRelationType relation = EntityRelationType.ChildEntity)
        {
            // Single() fails the test if the page holds no item grid or more than one.
            return GridTests.Rows(TestSupport.All(Load(item, parent, relation)).OfType<ctrlItemsView>().Single()).Select(r => (string)r["Subject"]).ToList();
        }

        [Fact]
        public void LoadShowsEachEntityTypeAndAnEmptySelectionClearsAndHidesThePage()
        {
            // One entity of each type, in the order contact, company, project, category, matching
            // the expected names below.
            var entities = new IEntityItem[] { GridTests.Ann, CompanyDB.GetAll().First(c => c.Name == "Acme Corp"),
                ProjectDB.GetAll().First(p => p.Name == "Website relaunch"), CategoryDB.GetAll().First(c => c.Name == "VIP") };
            var names = new[] { "Dr. Ann Lee CTO", "Acme Corp", "Website relaunch", "VIP" };
            for (var i = 0; i < entities.Length; i++)
            {
                var page = Load(entities[i]);
                Assert.Equal(names[i], TestSupport.Field<Label>(page, "m_lblName").Text);
                Assert.True(TestSupport.Field<PanelControl>(page, "m_pnlFull").Visible);
                var blocks = Blocks(page);
                // Counting distinct left edges counts columns: the category at index 3 lays out in
                // one column, the other types in two.
                Assert.Equal(i == 3 ? 1 : 2, blocks.Select(b => b.Left).Distinct().Count());
                var grid = TestSupport.All(page).OfType<ctrlItemsView>().SingleOrDefault();
                // Only the category page has no item grid; where a grid exists it must start at or
                // below the bottom of the lowest block.
                Assert.Equal(i != 3, grid != null);
                Assert.True(grid == null || grid.Top >= blocks.Max(b => b.Bottom));
            }

            // Loading null must hide the full panel, blank the name and remove every field block.
            var cleared = Load(null);
            Assert.False(TestSupport.Field<PanelControl>(cleared, "m_pnlFull").Visible);
            Assert.Equal("", TestSupport.Field<Label>(cleared, "m_lblName").Text);
            Assert.Empty(TestSupport.Field<XtraScrollableControl>(cleared, "m_pnlFields").Controls);
        }

        [Fact]
        public void AnEarlierLoadThatFinishesLaterDoesNotReplaceTheShownEntity()
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            var page = Load(GridTests.Ann);
            // Starts a load for another contact directly; the form it opens is found by PhotoBox
            // and holds that load back. The first contact is then loaded again before the box is
            // closed, so the earlier load finishes last.
            Actions.PerformAction(GridTests.Module, GridTests.OlderLoad, null, new MultiEntityArgs(new List<IEntityItem> { ContactDB.GetAll().First(c => c.FirstName == "Bob") }));
            var box = TestSupport.PhotoBox(before);
            Load(GridTests.Ann);
            box.Invoke(new MethodInvoker(box.Close));
            // Pumping 1500 ms gives the earlier load time to complete; the shown name must still
            // be the later contact's.
            TestSupport.Pump(1500);
            Assert.Equal("Dr. Ann Lee CTO", TestSupport.Field<Label>(page, "m_lblName").Text);
        }

        [Fact]
        public void ProjectPropertiesShowAsIconLabelsAndPercentCompleteAsAProgressBar()
        {
            var page = Load(ProjectDB.GetAll().First(p => p.Name == "Website relaunch"));
            // Entries come from the page's content model and labels from the rendered blocks, so
            // each property is checked from model to UI.
            var entries = TestSupport.Field<ViewContent>(page, "m_content").Blocks.SelectMany(b => b.Entries).ToList();
            var labels = Blocks(page).SelectMany(b => b.Controls.OfType<LabelControl>()).ToList();

            var properties = entries.OfType<ProjectPropertyViewEntry>().ToList();
            // Three distinct property types appear, each mapped to its icon by a different
            // ControlIconList function below.
            Assert.Equal(3, properties.Select(p => p.PropertyType).Distinct().Count());
            foreach (var property in properties)
            {
                // Value labels sit right of x = 100, which keeps them apart from any label further
                // left that has the same text.
                var value = labels.Single(l => l.Left > 100 && l.Text == property.Lines[0]);
                // Priority and status use their own index functions; anything else is treated as
                // project type, using the overload called with false.
                var expected = property.PropertyType == ProjectPropertyType.Priority ? ControlIconList.GetPriorityIconIndex(property.IconIndex)
                    : property.PropertyType == ProjectPropertyType.Status ? ControlIconList.GetStatusIconIndex(property.IconIndex)
                    : ControlIconList.GetProjectTypeIconIndex(property.IconIndex, false);
                Assert.Same(ControlIconList.ImageList, value.Appearance.ImageList);
                Assert.Equal(expected, value.Appearance.ImageIndex);
            }

            var percent = entries.OfType<ProjectPercentCompleteViewEntry>().Single();
            var bar = Blocks(page).SelectMany(b => b.Controls.OfType<ProgressBarControl>()).Single();
            Assert.Equal(percent.PercentComplete.ToString(), bar.Text);
            // The progress bar is expected at left 116 with width 120.
            Assert.Equal(new[] { 116, 120 }, new[] { bar.Left, bar.Width });
        }

        [Fact]
        public void AChildOfAProjectThatDoesNotShareItemsPassesTheParentToTheQuery()
        {
            var relaunch = ProjectDB.GetAll().First(p => p.Name == "Website relaunch");
            var phase2 = ProjectDB.GetAll().First(p => p.Name == "Relaunch phase 2");

            // As a child of the project that does not share items, the contact's items are
            // narrowed to those also linked to that project, so the offer and site-visit items
            // drop out.
            var child = Subjects(GridTests.Ann, relaunch);
            Assert.Contains("Question about pricing", child);
            Assert.DoesNotContain("Offer 2024-17", child);
            Assert.DoesNotContain(child, s => s.StartsWith("Site visit"));

            // With the other project as parent, or with relation Contact instead of ChildEntity,
            // the offer returns, showing the parent no longer narrows the query.
            Assert.Contains("Offer 2024-17", Subjects(GridTests.Ann, phase2));
            Assert.Contains("Offer 2024-17", Subjects(GridTests.Ann, relaunch, EntityRelationType.Contact));
        }

        [Fact]
        public void WheelOverAnEntryScrollsTheCurrentPageOneLargeChangeDownAndStopsAtTheTop()
        {
            // A shorter host makes the blocks overflow, so the panel has room to scroll.
            m_host.Height = 500;
            var summary = new CtrlEntitySummary { Dock = DockStyle.Fill };
            m_host.Controls.Add(summary);
            Actions.PerformAction(GridTests.Module, ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null, new MultiEntityArgs(new List<IEntityItem> { GridTests.Ann }));
            TestSupport.WaitForSummary(summary);
            var blocks = TestSupport.Field<XtraScrollableControl>(summary, "m_pnlBlocks");
            // The wheel goes to the last control in the first block, not to the panel, so the test
            // covers forwarding from an entry to the scrollable panel.
            var entry = blocks.Controls[0].Controls.OfType<Control>().Last();
            // OnMouseWheel is protected, so reflection calls it. A delta of -120 is one notch down
            // and +120 one notch up.
            Action<int> wheel = delta => typeof(Control).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(entry, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, delta) });

            wheel(-120);
            // One notch down must move exactly one LargeChange.
            Assert.Equal(blocks.VerticalScroll.LargeChange, blocks.VerticalScroll.Value);
            // From 10, which is less than a LargeChange, a notch up must clamp at 0 rather than go
            // negative.
            blocks.VerticalScroll.Value = 10;
            wheel(120);
            Assert.Equal(0, blocks.VerticalScroll.Value);
        }
    }
}

/*
 * Both grids are placed in a 900 by 800 form that is shown for each test after TestSupport.Start.
 * The current grid comes from a new CtrlEntitySummary given Ann through the summary's show action;
 * the older grid comes from the older load action, and LoadOlder reuses one ctrlEntitySummary per
 * host. Rows are read in two ways: as data rows through the grid view's GetDataRow, and as shown
 * cells through the DataGridView the view wraps. Header clicks and double-clicks are raised by
 * invoking DataGridView's protected handlers, and the dialogs they open are read from
 * StandInModule.LastDialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Modules;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace EntitySummary.Tests
{
    // The item grids: the current one (CtrlItemsView) in CtrlEntitySummary, the older one (ctrlItemsView) in ctrlEntitySummary.
    public class GridTests : IDisposable
    {
        /// <summary>
        /// Both the current show action and the older load action are sent to this one module name;
        /// only the action ids differ.
        /// </summary>
        internal const string Module = "Entity.EntitySummary.Modules.ctrlEntitySummary";
        internal const string OlderLoad = "Framework.Entity.EntitySummary.Load";
        private readonly Form m_host = new Form { Width = 900, Height = 800 };

        public GridTests()
        {
            TestSupport.Start();
            m_host.Show();
        }

        public void Dispose() => m_host.Dispose();

        internal static IEntityItem Ann => ContactDB.GetAll().First(c => c.Name == "Ann Lee");

        /// <summary>
        /// Both grid classes hold their view in a private field of this name, so these helpers
        /// serve either grid.
        /// </summary>
        internal static GridView View(Control grid) => TestSupport.Field<GridView>(grid, "m_gvwItems");

        private static DataGridView Cells(Control grid) => View(grid).GridControl;

        /// <summary>
        /// The protected handler is looked up by name alone and called with the single event
        /// argument.
        /// </summary>
        private static void Raise(DataGridView grid, string method, EventArgs e) =>
            typeof(DataGridView).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { e });

        /// <summary>
        /// Column 0 is the image column, and row index -1 is the header row, as DataGridView
        /// numbers it.
        /// </summary>
        private static void ClickImageHeader(Control grid) =>
            Raise(Cells(grid), "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));

        /// <summary>
        /// One data row per shown row index, so the list follows the displayed order; the sort test
        /// relies on this.
        /// </summary>
        internal static List<DataRow> Rows(Control grid) => Enumerable.Range(0, Cells(grid).Rows.Count).Select(View(grid).GetDataRow).ToList();

        // The cells as shown: image, subject, owner, date.
        private static List<object[]> Shown(Control grid) =>
            Cells(grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToList();

        /// <summary>
        /// Casts the field to int, so it fails on a column of any other type.
        /// </summary>
        private static List<int> Types(Control grid, string field) => Rows(grid).Select(r => (int)r[field]).ToList();

        /// <summary>
        /// Adds a new summary on each call. Single requires that the summary shows exactly one item
        /// grid.
        /// </summary>
        private CtrlItemsView CurrentGrid()
        {
            var summary = new CtrlEntitySummary { Dock = DockStyle.Fill };
            m_host.Controls.Add(summary);
            Actions.PerformAction(Module, ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null, new MultiEntityArgs(new List<IEntityItem> { Ann }));
            TestSupport.WaitForSummary(summary);
            return TestSupport.All(summary).OfType<CtrlItemsView>().Single();
        }

        // Performs the older page's action on the one older page alive.
        internal static ctrlEntitySummary LoadOlder(Form host, MultiEntityArgs args)
        {
            // SingleOrDefault reuses the one older page already in the host, so a second load
            // updates it rather than adding another. It throws if there are two.
            var summary = host.Controls.OfType<ctrlEntitySummary>().SingleOrDefault();
            if (summary == null)
            {
                host.Controls.Add(summary = new ctrlEntitySummary { Dock = DockStyle.Fill });
            }
            Actions.PerformAction(Module, OlderLoad, null, args);
            // The load counts as finished once the page's private query worker field is null
            // again.
            TestSupport.WaitFor(() => TestSupport.Field<QueryWorker>(summary, "m_queryWorker") == null);
            return summary;
        }

        private ctrlItemsView OlderGrid() =>
            TestSupport.All(LoadOlder(m_host, new MultiEntityArgs(new List<IEntityItem> { Ann }))).OfType<ctrlItemsView>().Single();

        [Fact]
        public void CurrentGridShowsEachItemWithIconOwnerAndLocalDateNewestFirst()
        {
            var rows = Shown(CurrentGrid());
            Assert.True(rows.Count > 10);
            // Every row must have an image and the dates must not rise. The Contract draft date is
            // stored in UTC and shown in local time.
            Assert.All(rows, r => Assert.NotNull(r[0]));
            Assert.Equal(rows.Select(r => (DateTime)r[3]).OrderByDescending(d => d), rows.Select(r => (DateTime)r[3]));
            var contract = rows.Single(r => (string)r[1] == "Contract draft");
            Assert.Equal("Lee Park", contract[2]);
            Assert.Equal(new DateTime(2024, 4, 12, 15, 30, 0, DateTimeKind.Utc).ToLocalTime(), contract[3]);
        }

        [Fact]
        public void OlderGridShowsEachItemNewestFirstWithIconsForTheTypesItOpens()
        {
            var rows = Rows(OlderGrid());
            Assert.True(rows.Count > 10);
            Assert.Equal(rows.Select(r => (DateTime)r["Date"]).OrderByDescending(d => d), rows.Select(r => (DateTime)r["Date"]));
            var opened = new[] { ItemType.Note, ItemType.Task, ItemType.Calendar, ItemType.Email, ItemType.Opportunity };
            // The image column is filled for exactly the five item types the older grid opens, and
            // is DBNull for all other types.
            Assert.All(rows, r => Assert.Equal(opened.Contains((ItemType)(int)r["ItemType"]), r["Type"] != DBNull.Value));
            Assert.Contains(rows, r => (string)r["Subject"] == "Contract draft");
        }

        [Fact]
        public void BothGridsKeepTheFirstOfARepeatedIdAndTellNoOwnerFromAnUnknownOne()
        {
            Guid first = Guid.NewGuid(), call = Guid.NewGuid(), mail = Guid.NewGuid();
            var dana = PELDEBEX.Client.Global.Global.LoginUserId;
            var content = new ViewContent();
            // The two items share one id. The note is added first and is kept, so "repeat" never
            // shows. The rest sorts newest first: mail (April), first (March), call (February).
            content.AddItem(new ViewItem(first, ItemType.Note, "first", new DateTime(2024, 3, 1), Guid.Empty));
            content.AddItem(new ViewItem(first, ItemType.Task, "repeat", new DateTime(2024, 1, 1), dana));
            content.AddItem(new ViewItem(call, ItemType.PhoneCall, "call", new DateTime(2024, 2, 1), Guid.NewGuid()));
            content.AddItem(new ViewItem(mail, ItemType.Email, "mail", new DateTime(2024, 4, 1), dana));
            var current = new CtrlItemsView(null, content);
            var older = new ctrlItemsView(null, null, content);
            m_host.Controls.AddRange(new Control[] { current, older });

            var rows = Shown(current);
            Assert.Equal(new[] { "mail", "first", "call" }, rows.Select(r => (string)r[1]));
            // The login user's id shows that user's name. Guid.Empty (no owner) and a random id
            // (unknown owner) must give different texts, and neither may be null.
            Assert.Equal("Dana Fischer", rows[0][2]);
            Assert.NotEqual(rows[1][2], rows[2][2]);
            Assert.DoesNotContain(null, rows.Select(r => r[2]));
            Assert.NotNull(rows[0][0]);
            // The phone call row has no image, while the e-mail row has one.
            Assert.Null(rows[2][0]);
            Assert.Equal(new[] { "mail", "first", "call" }, Rows(older).Select(r => (string)r["Subject"]));
        }

        [Fact]
        public void HeaderClickOnTheImageColumnSortsEitherGridByItemType()
        {
            var current = CurrentGrid();
            // The field name comes from the grid's private column. More than three distinct types
            // make the order checks meaningful. The first click sorts ascending and the second
            // descending.
            var field = TestSupport.Field<GridColumn>(current, "colItemType").FieldName;
            ClickImageHeader(current);
            var types = Types(current, field);
            Assert.True(types.Distinct().Count() > 3);
            Assert.Equal(types.OrderBy(t => t), types);
            ClickImageHeader(current);
            Assert.Equal(types.OrderByDescending(t => t), Types(current, field));

            var older = OlderGrid();
            ClickImageHeader(older);
            Assert.Equal(Types(older, "ItemType").OrderBy(t => t), Types(older, "ItemType"));
        }

        // Double-clicks the older grid's row (made stale first when it is read again) and checks the dialog and the row.
        private (string Text, DataRow Row) Open(string subject, string dialogText, Func<Guid, DateTime> readDate = null, ctrlItemsView grid = null)
        {
            // Without a given grid, a fresh older load is used. When readDate is given, the row is
            // overwritten with the subject "stale" and the smallest date before the double-click,
            // so the final check proves the open read the item again and wrote back its subject
            // and its server date in local time.
            grid = grid ?? OlderGrid();
            var row = Rows(grid).First(r => ((string)r["Subject"]).StartsWith(subject));
            if (readDate != null)
            {
                // The order must match the older table's columns: Id, Subject, Date, Type,
                // ItemType.
                row.ItemArray = new[] { row["Id"], "stale", DateTime.MinValue, row["Type"], row["ItemType"] };
            }
            var before = StandInModule.LastDialog;
            // The double-click is on column 1, the subject. The dialog is read right after the
            // call without waiting, and NotSame checks that a new one opened.
            Raise(Cells(grid), "OnCellDoubleClick", new DataGridViewCellEventArgs(1, Rows(grid).IndexOf(row)));
            string text;
            using (var dialog = StandInModule.LastDialog)
            {
                Assert.NotSame(before, dialog);
                // The dialog title and its first control's text are joined with ": ". The using
                // block disposes the dialog.
                Assert.StartsWith(dialogText, text = dialog.Text + ": " + dialog.Controls[0].Text);
            }
            if (readDate != null)
            {
                // With readDate given, the subject passed in must be the whole subject, not just a
                // prefix.
                Assert.Equal(new object[] { subject, readDate((Guid)row["Id"]).ToLocalTime() }, new[] { row["Subject"], row["Date"] });
            }
            return (text, row);
        }

        [Fact]
        public void OlderGridOpensANoteCheckedOutOnTheServerOrReadOnlyWhenAnotherUserHoldsIt()
        {
            var grid = OlderGrid();
            var (text, row) = Open("Call summary", "Note editor: Note: Call summary", id => ServerProvider.Server.NoteDB.Read(id, false).Note.ModifiedOn, grid);
            Assert.Equal(PELDEBEX.Client.Global.Global.LoginUserId, ServerProvider.Server.NoteDB.Read((Guid)row["Id"], false).Note.CheckoutUserId);
            Assert.DoesNotContain("Read-only", text);
            Assert.Contains("Read-only: checked out by another user", Open("Contract draft", "Note editor: Note: Contract draft", null, grid).Text);
        }

        [Fact]
        public void OlderGridOpensATask() => Open("Send offer", "Task viewer: Task: Send offer", id => ServerProvider.Server.TaskDB.Read(id).Timestamp);

        [Fact]
        public void OlderGridOpensAnOpportunity() =>
            Open("Machine retrofit", "Opportunity editor: Opportunity: Machine retrofit", id => ServerProvider.Server.OpportunityDB.Read(id).Timestamp);

        [Fact]
        public void OlderGridOpensACalendarItem() =>
            Open("Quarterly review", "Calendar editor: Appointment: Quarterly review", id => ServerProvider.Server.CalendarDB.Read(id, false).Calendar.ModifiedOn);

        [Fact]
        public void OlderGridOpensAnEmail() => Open("Question about pricing", "E-mail editor: E-mail: Question about pricing");
    }
}

/*
 * Each test opens the main window afresh through TestSupport (xUnit makes a new instance per test,
 * and Dispose closes the window) and looks up Ann and Acme Corp by name in the client caches. A
 * range list is the CtrlDataRanges control the summary built for one contact and company pair, and
 * it is read as the texts of its labels. Saved state is read straight from the server's date-range
 * store, and the dialog's grid as bar-joined cell values. The dialog tests click a list, drive the
 * modal dialog from a timer, and then check both the store and the list the summary shows again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Shell;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace EntitySummary.Tests
{
    // The contact-to-company date ranges under the company links of a contact's summary and the contact links of a company's
    // summary, and the dialog a click on them opens, in the main window as the program builds it.
    public class DateRangeTests : IDisposable
    {
        /// <summary>
        /// The list expected for the seeded ranges: the first name as a header, then ranges with
        /// the latest start first, an open end shown as Unlimited and the comment in parentheses.
        /// </summary>
        private static readonly string[] s_annAtAcme = { "Ann", "2020-01-01 - Unlimited(Board member)", "2015-03-01 - 2018-12-31(Sales lead)" };
        private readonly FrmMain m_frmMain;
        /// <summary>
        /// Read from the main form's private field, so the tests see the summary the window itself
        /// shows.
        /// </summary>
        private readonly CtrlEntitySummary m_summary;
        private readonly Guid m_ann;
        private readonly Guid m_acme;

        public DateRangeTests()
        {
            m_frmMain = TestSupport.StartMainWindow();
            m_summary = TestSupport.Field<CtrlEntitySummary>(m_frmMain, "m_summary");
            m_ann = ContactId("Ann");
            // First throws if the seed data has no company of this name, so a missing fixture
            // fails in the constructor.
            m_acme = CompanyDB.GetAll().First(c => c.Name == "Acme Corp").Id;
        }

        public void Dispose()
        {
            m_frmMain.Dispose();
        }

        private static Guid ContactId(string firstName) => ContactDB.GetAll().First(c => c.FirstName == firstName).Id;

        /// <summary>
        /// Searched anew on each call, so after the summary reloads this finds the rebuilt control.
        /// Single also checks that the pair's list appears exactly once.
        /// </summary>
        private CtrlDataRanges List(Guid contactId) => TestSupport.All(m_summary).OfType<CtrlDataRanges>()
            .Single(c => TestSupport.Field<Guid>(c, "contactId") == contactId && TestSupport.Field<Guid>(c, "companyId") == m_acme);

        /// <summary>
        /// The labels in the order TestSupport.All yields them. The first is the name header, and a
        /// pair without ranges shows a single set-up label.
        /// </summary>
        private static string[] Lines(Control list) => TestSupport.All(list).OfType<Label>().Select(l => l.Text).ToArray();

        /// <summary>
        /// Read from the server store, not the client cache, and sorted oldest start first, unlike
        /// the list. Each entry is the date, a space and the comment, so a range without a comment
        /// ends in a space (today + " "), and a null start date gives an empty date part.
        /// </summary>
        private IEnumerable<string> Saved() => ServerProvider.Server.ContactToCompanyDateRangeDB.LoadAllByContactId(m_ann)
            .Where(r => r.CompanyId == m_acme).OrderBy(r => r.StartDate).Select(r => r.StartDate?.ToString("yyyy-MM-dd") + " " + r.Comment);

        // Clicks the list as a user does; the dialog it opens modally is driven from a timer inside the dialog's own loop.
        private static void InDialog(Control list, Action<FrmContactToCompanyDateRange, GridControl> drive)
        {
            // An exception in the Tick handler would rise inside the dialog's message loop, not in
            // the test. It is kept here and rethrown once the click has returned, and the dialog
            // is closed so that the modal call does return.
            Exception error = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Ticks that fire before a visible dialog exists return without stopping the
                    // timer, so polling goes on every 50 ms.
                    var dialog = Application.OpenForms.OfType<FrmContactToCompanyDateRange>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    // Stopped before driving, so a tick that fires while the drive action runs
                    // cannot drive the dialog a second time.
                    timer.Stop();
                    try { drive(dialog, TestSupport.Field<GridControl>(dialog, "GridControlOriginal")); }
                    catch (Exception ex) { error = ex; dialog.Close(); }
                };
                timer.Start();
                // Control.OnClick is protected, so it is invoked through reflection on the list's
                // first label. The call returns only when the modal dialog closes, and the timer
                // is disposed after that.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(TestSupport.All(list).OfType<Label>().First(), new object[] { EventArgs.Empty });
            }
            if (error != null) throw error;
        }

        private static void Press(Form dialog, string button) => TestSupport.Field<SimpleButton>(dialog, button).PerformClick();

        /// <summary>
        /// A date cell gives yyyy-MM-dd and an empty cell gives nothing, so an open end shows as
        /// two adjacent bars: "Ann|Lee|2020-01-01||Board member" is first name, last name, start,
        /// end, comment.
        /// </summary>
        private static string[] Rows(GridControl grid) => grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|",
            r.Cells.Cast<DataGridViewCell>().Select(c => c.Value is DateTime d ? d.ToString("yyyy-MM-dd") : c.Value))).ToArray();

        [Fact]
        public void ListsShowTheRangesNewestFirstUnderCompanyAndContactLinks()
        {
            // The same lines must appear under the company link of Ann's contact summary and under
            // the contact link of Acme's company summary. Carl's pair has no ranges and shows only
            // the set-up label.
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            Assert.Equal(s_annAtAcme, Lines(List(m_ann)));
            TestSupport.Choose(m_frmMain, NavBarEntityType.Companies, "Acme Corp");
            Assert.Equal(s_annAtAcme, Lines(List(m_ann)));
            Assert.Equal(new[] { "Set up..." }, Lines(List(ContactId("Carl"))));
        }

        [Fact]
        public void ListRules()
        {
            // Undefined start last, the first line of the comment; 17 pixels a range, from ten ranges on 170 and scrolled.
            ServerProvider.Server.ContactToCompanyDateRangeDB.Refresh(m_ann, m_acme, new[]
            {
                new ContactToCompanyDateRange { Comment = "Founder" + Environment.NewLine + "left in 2011" },
                new ContactToCompanyDateRange { StartDate = new DateTime(2012, 5, 1), EndDate = new DateTime(2013, 1, 31) },
            });
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            // Two ranges at 17 pixels each give a height of 34. The dated range comes first, and
            // the comment is cut to its first line followed by "...".
            Assert.Equal(new[] { "Ann", "2012-05-01 - 2013-01-31", "Undefined - Unlimited(Founder...)" }, Lines(List(m_ann)));
            Assert.Equal(34, List(m_ann).Height);

            // Eleven ranges, starting in 2001 through 2011. The height stops at 170, which is ten
            // ranges.
            ServerProvider.Server.ContactToCompanyDateRangeDB.Refresh(m_ann, m_acme,
                Enumerable.Range(1, 11).Select(i => new ContactToCompanyDateRange { StartDate = new DateTime(2000 + i, 1, 1) }).ToList());
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Carl Moss");
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            Assert.Equal(170, List(m_ann).Height);
            Assert.Equal("2011-01-01 - Unlimited", Lines(List(m_ann))[1]);

            // Rows are grouped by name, ordered by last then first name; a row shows the first name.
            var mixed = new CtrlDataRanges(EntityType.Contact, m_ann, m_acme, new[]
            {
                new ContactToCompanyDateRange { ContactFirstName = "Zoe", ContactLastName = "Adams", StartDate = new DateTime(2001, 1, 1) },
                new ContactToCompanyDateRange { ContactFirstName = "Ann", ContactLastName = "Lee", StartDate = new DateTime(2002, 1, 1) },
                new ContactToCompanyDateRange { ContactFirstName = "Zoe", ContactLastName = "Adams", StartDate = new DateTime(2003, 1, 1) },
            }, 300);
            Assert.Equal(new[] { "Zoe", "2003-01-01 - Unlimited", "2001-01-01 - Unlimited", "Ann", "2002-01-01 - Unlimited" }, Lines(mixed));
        }

        [Fact]
        public void NewEditAndOkSaveTheRangesAndShowTheContactAgain()
        {
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            InDialog(List(m_ann), (dialog, grid) =>
            {
                Assert.Equal(new[] { "Ann|Lee|2020-01-01||Board member", "Ann|Lee|2015-03-01|2018-12-31|Sales lead" }, Rows(grid));
                // After New, row 0 is still the 2020 range: the saved result shows its comment
                // became Chair, while the new range has today's start and no comment.
                Press(dialog, "simpleButtonNew");
                grid.Rows[0].Cells[4].Value = "Chair";
                Press(dialog, "simpleButtonOK");
            });

            var today = DateTime.Today.ToString("yyyy-MM-dd");
            Assert.Equal(new[] { "2015-03-01 Sales lead", "2020-01-01 Chair", today + " " }, Saved());
            // The list rebuilds after OK without blocking the test. Four labels means the header
            // and three ranges.
            TestSupport.WaitFor(() => Lines(List(m_ann)).Length == 4);
            Assert.Equal(new[] { "Ann", today + " - Unlimited", "2020-01-01 - Unlimited(Chair)", "2015-03-01 - 2018-12-31(Sales lead)" }, Lines(List(m_ann)));
        }

        [Fact]
        public void DeleteAndOkOnACompanySummarySaveAndShowTheCompanyAgain()
        {
            TestSupport.Choose(m_frmMain, NavBarEntityType.Companies, "Acme Corp");
            InDialog(List(m_ann), (dialog, grid) =>
            {
                // The selection is cleared first so that Delete removes only row 0, the newest
                // range (2020), and leaves the 2015 range.
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                Press(dialog, "simpleButtonDelete");
                Assert.Equal(new[] { "Ann|Lee|2015-03-01|2018-12-31|Sales lead" }, Rows(grid));
                Press(dialog, "simpleButtonOK");
            });

            Assert.Equal(new[] { "2015-03-01 Sales lead" }, Saved());
            // Two labels are the header and the one remaining range, shown again on the company
            // summary.
            TestSupport.WaitFor(() => Lines(List(m_ann)).Length == 2);
            Assert.Equal(new[] { "Ann", "2015-03-01 - 2018-12-31(Sales lead)" }, Lines(List(m_ann)));
        }

        [Fact]
        public void CancelChangesNothing()
        {
            TestSupport.Choose(m_frmMain, NavBarEntityType.Contacts, "Ann Lee");
            var list = List(m_ann);
            InDialog(list, (dialog, grid) =>
            {
                Press(dialog, "simpleButtonNew");
                grid.Rows[0].Cells[4].Value = "Chair";
                Press(dialog, "simpleButtonCancel");
            });

            // Cancel leaves the store unchanged. Assert.Same shows the list was not rebuilt, and
            // opening the dialog again shows the original rows without the cancelled edit.
            Assert.Equal(new[] { "2015-03-01 Sales lead", "2020-01-01 Board member" }, Saved());
            Assert.Same(list, List(m_ann));
            InDialog(list, (dialog, grid) =>
            {
                Assert.Equal(new[] { "Ann|Lee|2020-01-01||Board member", "Ann|Lee|2015-03-01|2018-12-31|Sales lead" }, Rows(grid));
                Press(dialog, "simpleButtonCancel");
            });
        }
    }
}

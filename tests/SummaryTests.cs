/*
 * Drives the current summary page through the module's actions and events, as the main window
 * does. These are the show action with zero, one or two entities (the second is the parent), the
 * refresh event, the font action and a language change. Show resolves names across the four entity
 * caches and waits for the background query. Helpers then read caption, logo, block texts, column
 * layout and grid rows from private fields on each access. A static log provider captures log
 * lines for the error tests, and Dispose restores the default contact and company configs that one
 * test replaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Utils.Common;
using Xunit;

namespace EntitySummary.Tests
{
    // The current page (CtrlEntitySummary) as the main window drives it: the show action, the refresh event, the font action
    // and a language change; block texts are read as "name|line|name|line...", one string per block.
    public class SummaryTests : IDisposable
    {
        /// <summary>
        /// Module name under which every action here is performed.
        /// </summary>
        private const string Module = "Entity.EntitySummary.Modules.ctrlEntitySummary";
        /// <summary>
        /// Static because the provider is registered once for the whole run; its lines accumulate
        /// across tests, so checks use Contains.
        /// </summary>
        private static readonly LogCapture s_log = new LogCapture();
        private readonly Form m_host = new Form { Width = 1000, Height = 800 };
        private readonly CtrlEntitySummary m_summary = new CtrlEntitySummary { Dock = DockStyle.Fill };

        /// <summary>
        /// Adds the capture provider to the private static logger factory through reflection, so
        /// log output going through that factory also reaches LogCapture.
        /// </summary>
        static SummaryTests()
        {
            ((ILoggerFactory)typeof(AppLogger).GetField("s_factory", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).AddProvider(s_log);
        }

        public SummaryTests()
        {
            TestSupport.Start();
            m_host.Controls.Add(m_summary);
            m_host.Show();
        }

        public void Dispose()
        {
            m_host.Dispose();
            // The config test replaces Current; resetting here keeps later tests on the default
            // order, visibility and limits.
            ContactSummaryConfig.Current = new ContactSummaryConfig();
            CompanySummaryConfig.Current = new CompanySummaryConfig();
        }

        /// <summary>
        /// Searches contacts, companies, projects, then categories. First throws when no entity has
        /// the name, which fails the test.
        /// </summary>
        private static IEntityItem Find(string name) => ContactDB.GetAll().Concat<EntityItemBase>(CompanyDB.GetAll())
            .Concat(ProjectDB.GetAll()).Concat(CategoryDB.GetAll()).First(i => i.Name == name);

        /// <summary>
        /// Exactly two items become entity plus parent with relation ChildEntity. Any other count,
        /// including zero, passes all items as the selection.
        /// </summary>
        private void Perform(string key, params IEntityItem[] items) => Actions.PerformAction(Module, key, null,
            items.Length == 2 ? new MultiEntityArgs(items.Take(1).ToList(), items[1], EntityRelationType.ChildEntity) : new MultiEntityArgs(items.ToList()));

        private void Show(params string[] nameAndParent)
        {
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, nameAndParent.Select(Find).ToArray());
            // Show waits for the query to finish, whereas Perform alone may return with the query
            // still running, which the stale-query tests rely on.
            TestSupport.WaitForSummary(m_summary);
        }

        /// <summary>
        /// A non-null worker field means a query is in flight.
        /// </summary>
        private bool Querying => TestSupport.Field<QueryWorker>(m_summary, "_qw") != null;
        private string Caption => TestSupport.Field<TextEdit>(m_summary, "textCaption").Text;
        private System.Drawing.Image Logo => TestSupport.Field<PictureBox>(m_summary, "picLogo").Image;
        private List<PanelControl> Panels => TestSupport.Field<XtraScrollableControl>(m_summary, "m_pnlBlocks").Controls.OfType<PanelControl>().ToList();
        /// <summary>
        /// Joins the non-empty texts of all descendants of a block with "|", turning line breaks
        /// into "/". For example, a two-line comment "A" and "B" becomes "comment|A/B".
        /// </summary>
        private List<string> Blocks => Panels.Select(p => string.Join("|", TestSupport.All(p).Select(c => c.Text.Replace("\r", "").Replace("\n", "/")).Where(t => t != ""))).ToList();
        // "0" for a block in the left column, "1" for one in the right.
        private string Layout => string.Concat(Panels.Select(p => p.Left == Panels.Min(q => q.Left) ? 0 : 1));
        /// <summary>
        /// Takes column 1 of every grid's data table as the subject of each row.
        /// </summary>
        private List<string> Rows => TestSupport.All(m_summary).OfType<CtrlItemsView>()
            .SelectMany(g => TestSupport.Field<DataTable>(g, "m_datatable").Rows.Cast<DataRow>()).Select(r => (string)r[1]).ToList();

        [Fact]
        public void ContactSummaryShowsHeaderBlocksAndItems()
        {
            Show("Ann Lee");
            Assert.Equal("Dr. Ann Lee CTO", Caption);
            Assert.Equal(8, Logo.Width); // her photo
            // The contact page has five blocks: three in the left column, then two in the right.
            Assert.Equal("00011", Layout);
            Assert.StartsWith("company|Acme Corp|", Blocks[0]);
            // Each phone, mail, address and comment entry appears as a label and value pair.
            // Multi-line values keep their breaks as "/".
            Assert.Contains("|work|+1 (212) 555-1234|phone|555-9876|mobile|+44 (7700) 900123|work|ann.lee@acme.example.com|private|ann@mail.example.org|office|1 Harbour Road/"
                + "Building C/Bristol, Avon, United Kingdom, BS1 5AA|home|22 Elm Lane/Bath, United Kingdom|comment|Met at the trade fair./Prefers e-mail.|", Blocks[0]);
            Assert.Equal("category|Customers\\VIP|category|Partners|category|Public\\Trade fair 2024", Blocks[1]);
            // Dates depend on the data, so they are matched loosely while owner and sharing are
            // exact.
            Assert.Matches("^last activity\\|.*\\|owner\\|Dana Fischer\\|created\\|.*\\|shared with\\|Lee Park, Sam Ortiz$", Blocks[2]);
            Assert.Matches("^assistant e-mail\\|assist@acme.example.com\\|customer since\\|.+\\|interests\\|Cloud, Security\\|profile\\|.*\\|region\\|South West$", Blocks[3]);
            Assert.Equal("project|Relaunch phase 2|project|Website relaunch", Blocks[4]);
            // Sixteen rows across all grids; the subset checks a sample of subjects from several
            // item kinds.
            Assert.Equal(16, Rows.Count);
            Assert.Subset(new HashSet<string>(Rows), new HashSet<string> { "Question about pricing", "Offer 2024-17", "Call summary", "Send offer", "Machine retrofit", "4711001", "Login fails on shop", "INV-2024-031" });
        }

        [Fact]
        public void CompanySummaryShowsDetailsCustomFieldsRelatedEntitiesAndItemsOfItsContacts()
        {
            Show("Acme Corp");
            Assert.Equal("Acme Corp", Caption);
            Assert.Equal(96, Logo.Width);
            // Six company blocks: three left, three right.
            Assert.Equal("000111", Layout);
            Assert.StartsWith("switchboard|+44 (117) 496-0000|fax|+44 (117) 496-0001|info|info@acme.example.com|head office|", Blocks[0]);
            Assert.Equal("category|Customers|category|Customers\\VIP", Blocks[1]);
            Assert.Matches("^founded\\|.+\\|industry\\|Machinery\\|tags\\|Key account, Export$", Blocks[3]); // empty date and blank text left out
            Assert.Equal("project|Relaunch phase 2|project|Website relaunch", Blocks[4]);
            // Ten "contact" entries appear for the company's twelve contacts, followed by a marker
            // for the two not listed.
            Assert.Equal(10, Regex.Matches(Blocks[5], "(^|\\|)contact\\|").Count);
            // The last shown contact is followed by its own line, an ellipsis entry and the count
            // of the rest.
            Assert.EndsWith("|contact|Jill Baker|Set up...|...|2 more contacts", Blocks[5]);
            Assert.Equal(21, Rows.Count);
            Assert.Contains("Re: Invoice INV-2024-031", Rows); // Bob's, a contact of the company
        }

        [Fact]
        public void ProjectSummaryShowsFieldsPropertiesCustomFieldsRelatedEntitiesAndItems()
        {
            Show("Website relaunch");
            Assert.Equal(96, Logo.Width);
            // Eight project blocks, split between the columns as shown.
            Assert.Equal("00010111", Layout);
            Assert.Matches("^owner\\|Dana Fischer\\|created\\|.*\\|ticket id\\|T-1042\\|type\\|Web$", Blocks[0]);
            Assert.Matches("^status\\|Active\\|priority\\|High\\|start date\\|.+\\|end date\\|.+\\|complete\\|42$", Blocks[1]);
            Assert.Equal("comment|New shop and CMS./Phase 2 is a child project.", Blocks[2]);
            Assert.Matches("^budget\\|25,000 EUR\\|go-live\\|.+\\|stack\\|CMS, Shop$", Blocks[3]); // "room" belongs to another type
            Assert.Equal("shared with|Lee Park, Sam Ortiz", Blocks[4]);
            Assert.Equal("categories|Customers|categories|Customers\\VIP|categories|Public\\Trade fair 2024", Blocks[5]);
            Assert.Equal("company|Acme Corp|company|Initech", Blocks[6]);
            Assert.Equal("contact|Ann Lee|contact|Bob Stone|contact|Mia Cole", Blocks[7]);
            Assert.Equal(8, Rows.Count);

            // A type no longer among the loaded ones leaves the type line out.
            var project = (ProjectItem)Find("Website relaunch");
            // The same project with a new type id that matches no loaded type. Perform is used
            // because Find would return the cached item with its real type.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, new ProjectItem(project.Id, project.Name, Guid.NewGuid(), project.ShareItems));
            TestSupport.WaitForSummary(m_summary);
            // The type line is gone and the block ends after the ticket id.
            Assert.Matches("^owner\\|Dana Fischer\\|created\\|.*\\|ticket id\\|T-1042$", Blocks[0]);
        }

        [Fact]
        public void CategorySummaryShowsOwnerDatesSharingAndComment()
        {
            Show("Customers");
            Assert.Equal(96, Logo.Width);
            // The category page has three blocks, all in one column, and no item grid.
            Assert.Equal("000", Layout);
            Assert.Matches("^owner\\|Dana Fischer\\|created\\|.+\\|modified\\|.+$", Blocks[0]);
            Assert.Equal("shared with|Lee Park, Sam Ortiz", Blocks[1]);
            Assert.Equal("comment|Everyone who bought from us./Kept up to date by sales.", Blocks[2]);
            Assert.Empty(Rows);
        }

        [Fact]
        public void EmptySelectionClearsThePage()
        {
            Show("Ann Lee");
            // Zero entities clear synchronously: no query starts, and caption, logo and blocks are
            // emptied at once.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW);
            Assert.False(Querying);
            Assert.Equal("", Caption);
            Assert.Null(Logo);
            Assert.Empty(TestSupport.Field<XtraScrollableControl>(m_summary, "m_pnlBlocks").Controls);
        }

        [Fact]
        public void RefreshEventShowsTheShownEntityAgainAndIgnoresOthers()
        {
            Show("Ann Lee");
            var shown = Panels;
            // A refresh that names only another entity must neither start a query nor touch the
            // shown panels.
            ModuleInfoCollection.DefaultModule.RaiseEvent(EventGUIDs.GUID_EVENT_MODULE_ENTITY_REFRESH, null, new RefreshEntityArgs(new[] { Find("Acme Corp").Entity }));
            Assert.False(Querying);
            Assert.False(shown[0].IsDisposed);
            // Once the list includes the shown entity, a query starts; when it finishes, the old
            // panels are disposed and five new ones take their place.
            ModuleInfoCollection.DefaultModule.RaiseEvent(EventGUIDs.GUID_EVENT_MODULE_ENTITY_REFRESH, null, new RefreshEntityArgs(new[] { Find("Acme Corp").Entity, Find("Ann Lee").Entity }));
            Assert.True(Querying);
            TestSupport.WaitForSummary(m_summary);
            Assert.All(shown, p => Assert.True(p.IsDisposed));
            Assert.Equal(5, Panels.Count);
        }

        [Fact]
        public void FontActionClearsThePage()
        {
            Show("Website relaunch");
            // The font action clears the page at once and, as the test shows, does not fill it
            // again.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SETFONT);
            Assert.Equal("", Caption);
            Assert.Empty(TestSupport.Field<XtraScrollableControl>(m_summary, "m_pnlBlocks").Controls);
        }

        [Fact]
        public void LanguageChangeShowsThePageAgain()
        {
            Show("Acme Corp");
            var first = Panels[0];
            // A language change queries the shown entity again: the old panels are disposed and
            // the same six blocks are rebuilt.
            LanguageService.ChangeLanguage("en");
            TestSupport.WaitForSummary(m_summary);
            Assert.True(first.IsDisposed);
            Assert.Equal("Acme Corp", Caption);
            Assert.Equal(6, Panels.Count);
        }

        [Fact]
        public void ProjectParentThatDoesNotShareItsItemsNarrowsEmailsAndAppointments()
        {
            Show("Relaunch phase 2", "Website relaunch"); // ShareItems false: only items also linked to the parent
            // The regex strips the " (starts ...)" suffix some subjects carry, leaving the three
            // items also linked to the parent.
            Assert.Equal("Go-live|Phase 2 scope|Kick-off minutes", Regex.Replace(string.Join("|", Rows), " \\(starts [^)]*\\)", ""));
            // With a parent that shares its items, no narrowing happens and all five rows show.
            Show("Relaunch phase 2", "Office move"); // ShareItems true: the parent is not passed
            Assert.Equal(5, Rows.Count);
            Assert.Contains("Hosting quote", Rows);
        }

        [Fact]
        public void UndecodablePhotoIsLoggedAndReportedAndTheIconShown()
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            // This contact's photo cannot be decoded. The form that opens is found by PhotoBox and
            // must be closed before the page finishes.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, Find("Bob Stone"));
            var box = TestSupport.PhotoBox(before);
            box.Invoke(new MethodInvoker(box.Close));
            TestSupport.WaitForSummary(m_summary);
            Assert.Equal("Bob Stone Buyer", Caption);
            // The 96-pixel icon replaces the photo, and the log line pairs the message with
            // ArgumentException.
            Assert.Equal(96, Logo.Width);
            Assert.Contains("Error parsing contact photo ArgumentException", s_log.Lines);
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW); // so a later language change does not show Bob again
        }

        [Fact]
        public void AnEarlierQueryThatFinishesLaterDoesNotReplaceTheShownEntity()
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            // The show for this contact is held back by the form it opens. Meanwhile another
            // contact is shown fully, then the form is closed so the earlier query finishes last.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, Find("Bob Stone"));
            var box = TestSupport.PhotoBox(before);
            Show("Ann Lee");
            box.Invoke(new MethodInvoker(box.Close));
            TestSupport.Pump(1500);
            // After pumping, the later contact's caption must still be shown.
            Assert.Equal("Dr. Ann Lee CTO", Caption);
        }

        [Fact]
        public void QueryExceptionIsLoggedAndLeavesThePage()
        {
            Show("Ann Lee");
            // A contact with a new id that is not in the data; its query throws, the exception is
            // logged and the previous entity stays on the page.
            Perform(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, new ContactItem(Guid.NewGuid(), "Deleted", "Meanwhile", Guid.Empty));
            TestSupport.WaitForSummary(m_summary);
            Assert.Contains("Queryworker-Exception NullReferenceException", s_log.Lines);
            Assert.Equal("Dr. Ann Lee CTO", Caption);
        }

        [Fact]
        public void ConfigOrdersHidesAndCutsUnitsAndItems()
        {
            // Replacing Current is undone by Dispose.
            var contact = ContactSummaryConfig.Current = new ContactSummaryConfig();
            // Reversing the units flips the block order, so projects come first and the company
            // block last; with categories hidden, four blocks give "1100".
            contact.Units.Reverse();
            // Hiding calls removes the row whose subject is the phone number, while the "Call
            // summary" row stays.
            contact.Category.Visible = contact.Call.Visible = false;
            // Max 1 keeps one note.
            contact.Note.Max = 1;
            Show("Ann Lee");
            Assert.Equal("1100", Layout);
            Assert.StartsWith("project|", Blocks[0]);
            Assert.StartsWith("company|", Blocks[3]);
            Assert.DoesNotContain(Blocks, b => b.StartsWith("category|"));
            Assert.Contains("Call summary", Rows);
            Assert.DoesNotContain("Contract draft", Rows); // the older note, past Max
            Assert.DoesNotContain("+1 212 555 1234", Rows);

            // UseTwoColumns false puts every block in the left column, hence all zeros.
            var company = CompanySummaryConfig.Current = new CompanySummaryConfig { UseTwoColumns = false };
            company.Details.Visible = false;
            // Max 1 of two categories shows one plus "...|1 more category". Max 3 of twelve
            // contacts leaves "9 more contacts".
            company.Category.Max = 1;
            company.Project.Max = 2;
            company.Contact.Max = 3;
            Show("Acme Corp");
            Assert.Equal("00000", Layout);
            Assert.Equal("category|Customers|...|1 more category", Blocks[0]);
            Assert.Equal("project|Relaunch phase 2|project|Website relaunch", Blocks[3]); // exactly Max: no "more" entry
            Assert.EndsWith("|contact|Carl Moss|Set up...|...|9 more contacts", Blocks[4]);
        }

        [Fact]
        public void CategoryOwnerFallsBackAndBlankCommentIsLeftOut()
        {
            // The root category's owner line reads "All users".
            Show("All Categories");
            Assert.StartsWith("owner|All users|", Blocks.Single());
            Show("Partners"); // owner id of no user, comment of blanks
            Assert.StartsWith("owner|Unknown|", Blocks.Single());
        }

        [Fact]
        public void SystemIdsAreFollowedAndUnresolvableIdsDropped()
        {
            // Copies the sample data to a temporary file with edits. One contact and one company
            // get SystemIds pointing at other entities, and company and category lists gain an id
            // "gone" that resolves to nothing. Two field descriptions are also lengthened.
            var data = Path.GetTempFileName();
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.xml"))
                .Replace("<Contact Id=\"mia\"", "<Contact Id=\"mia\" SystemId=\"ann\"").Replace("<Company Id=\"globex\"", "<Company Id=\"globex\" SystemId=\"acme\"")
                .Replace("Companies=\"acme globex\"", "Companies=\"gone acme globex\"").Replace("Categories=\"vip partners fair\"", "Categories=\"vip gone partners fair\"")
                .Replace("Description=\"Industry\"", "Description=\"Industry of the group\"").Replace("Description=\"Last audit\"", "Description=\"Date of the last external audit\""));
            // Connects to the edited file so the following shows read it.
            ServerProvider.Connect(data);
            Show("Mia Cole");
            // The contact with a SystemId shows the projects of the contact that id names.
            Assert.Equal("project|Relaunch phase 2|project|Website relaunch", Blocks.Last()); // Ann's projects
            Show("Globex Ltd");
            Assert.Equal("project|Relaunch phase 2|project|Website relaunch", Blocks[3]);
            // The redirected company lists the target company's twelve contacts: ten are shown and
            // two are counted.
            Assert.EndsWith("|...|2 more contacts", Blocks[4]); // Acme's twelve
            Show("Ann Lee");
            // The "gone" id is dropped, leaving two company entries, and the category list is
            // unchanged.
            Assert.Equal(2, Regex.Matches(Blocks[0], "(^|\\|)company\\|").Count);
            Assert.Equal("category|Customers\\VIP|category|Partners|category|Public\\Trade fair 2024", Blocks[1]);
            Show("Acme Corp"); // the widest shown label sets the width of all; the wider empty one does not
            // (int)(21 * 5.5f) truncates 115.5 to 115, the width every label in the block must
            // share.
            Assert.All(Panels[3].Controls.OfType<LabelControl>(), l => Assert.Equal((int)(21 * 5.5f), l.Width));
            // The temporary file is deleted only when every assertion above has passed.
            File.Delete(data);
        }

        /// <summary>
        /// Acts as both provider and logger: every category gets this same instance, every level is
        /// enabled and scopes are ignored.
        /// </summary>
        private sealed class LogCapture : ILoggerProvider, ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public ILogger CreateLogger(string categoryName) => this;
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                // Locked because logging can come from the query worker. Each line is the message,
                // a space and the exception type name, for example "Queryworker-Exception
                // NullReferenceException"; with no exception, it ends in a space.
                lock (Lines) Lines.Add(formatter(state, exception) + " " + exception?.GetType().Name);
            }
            public void Dispose() { }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Shell;
using PELDEBEX.Client.Modules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EntitySummary.Tests
{
    // Starts the client against the shipped sample data, as Program.Main does, and helps tests wait for the page.
    public static class TestSupport
    {
        public static void Start()
        {
            ServerProvider.Connect(null);
            StandInModule.RegisterAll();
        }

        // Builds and shows the main window as Program.Main does.
        public static FrmMain StartMainWindow()
        {
            Start();
            var frmMain = new FrmMain();
            PELDEBEX.Client.Global.Global.FrmMain = frmMain;
            frmMain.Show();
            return frmMain;
        }

        // Chooses a section and one of its entities as a user does, and waits for the summary.
        public static void Choose(FrmMain frmMain, NavBarEntityType section, string name)
        {
            Field<ListBox>(frmMain, "m_lstSections").SelectedItem = section;
            var entities = Field<ListBox>(frmMain, "m_lstEntities");
            entities.SelectedItem = entities.Items.Cast<EntityItemBase>().First(i => i.Name == name);
            WaitForSummary(Field<CtrlEntitySummary>(frmMain, "m_summary"));
        }

        public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for the page: " + condition.Method);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        // Shows the entity as the main window does and waits until the page is rebuilt.
        public static void WaitForSummary(CtrlEntitySummary summary)
        {
            WaitFor(() => Field<QueryWorker>(summary, "_qw") == null);
        }

        // Clicks a link as a user does and waits for the navigation it starts.
        public static void ClickLink(Control root, string text)
        {
            var link = All(root).OfType<LinkLabel>().First(l => l.Text == text);
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        // Bob's photo cannot be read, so his query waits on a message box until the box is closed.
        public static Form PhotoBox(List<Form> before)
        {
            Form box = null;
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().Except(before).FirstOrDefault(f => f.Text == "Contact photo")) != null);
            return box;
        }

        public static void Pump(int milliseconds)
        {
            for (var end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
        }

        public static IEnumerable<Control> All(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.Customization.UI;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Entity.Summary;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Modules;
using PELDEBEX.Client.Shell;
using Xunit;

namespace EntitySummary.Tests
{
    // The entries' buttons as the summary renders them in the main window: compose, open domain, open home page, call, SMS.
    public class EntryButtonTests : IDisposable
    {
        private readonly FrmMain m_frmMain;
        private readonly CtrlEntitySummary m_summary;

        public EntryButtonTests()
        {
            m_frmMain = TestSupport.StartMainWindow();
            m_summary = TestSupport.Field<CtrlEntitySummary>(m_frmMain, "m_summary");
        }

        public void Dispose()
        {
            SoftPhoneConfig.Current = new SoftPhoneConfig();
            m_frmMain.Dispose();
        }

        private void Show(IEntityItem item)
        {
            Actions.PerformAction("Entity.EntitySummary.Modules.ctrlEntitySummary", ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, null,
                new MultiEntityArgs(new List<IEntityItem> { item }));
            TestSupport.WaitForSummary(m_summary);
        }

        private static ContactItem Ann => ContactDB.GetAll().First(c => c.FirstName == "Ann");

        private IEnumerable<T> Entries<T>() => TestSupport.Field<ViewContent>(m_summary, "_viewContent").Blocks.SelectMany(b => b.Entries).OfType<T>();

        // The button of that image on the row of the entry whose text ends with the given one.
        private ImageButton Button(string text, int imageIndex)
        {
            var txt = TestSupport.All(m_summary).OfType<TextEdit>().First(t => t.Text.EndsWith(text));
            return txt.Parent.Controls.OfType<ImageButton>().Single(b => b.Top == txt.Top && b.ImageIndex == imageIndex);
        }

        // Clicks and returns the text of the stand-in module's dialog that the click opens.
        private static string Dialog(Action click)
        {
            var before = StandInModule.LastDialog;
            click();
            TestSupport.WaitFor(() => StandInModule.LastDialog != before);
            using (var dialog = StandInModule.LastDialog) return dialog.Controls[0].Text;
        }

        // Mono's Process.Start(url) runs the URL itself as a program path, looked up in the working folder, then on PATH (Mono 6.8
        // here then finds xdg-open but never starts it). So the stand-in browser is a script at <folder>/<url>, the folder first
        // on PATH, writing its URL to a log. Returns the URLs opened within the given seconds.
        private static string[] Browse(Action click, double seconds, params string[] urls)
        {
            var folder = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N"));
            var log = folder + "/opened";
            Directory.CreateDirectory(folder);
            // Made by the shell: in the test host, Mono's Directory.CreateDirectory refused the folder "http:".
            File.WriteAllText(folder + "/make", "mkdir -p \"$(dirname \"$1\")\" && printf '#!/bin/sh\\necho %s >> %s\\n' \"$2\" \"$3\" > \"$1\" && chmod +x \"$1\"\n");
            foreach (var url in urls)
            {
                var args = string.Join(" ", new[] { folder + "/make", folder + "/" + url, url, log }.Select(a => "\"" + a + "\""));
                Process.Start(new ProcessStartInfo("sh", args) { UseShellExecute = false }).WaitForExit();
            }
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                click();
                for (var end = DateTime.Now.AddSeconds(seconds); !File.Exists(log) && DateTime.Now < end; System.Threading.Thread.Sleep(20)) Application.DoEvents();
                return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ComposeOpensTheComposerAddressedToTheEntry()
        {
            Show(Ann);
            Assert.Equal("New e-mail to: Ann Lee <ann@mail.example.org>", Dialog(Button("ann@mail.example.org", ControlIconList.Send).PerformClick));
        }

        [Fact]
        public void OpenDomainStartsTheBrowserOnTheAddressDomain()
        {
            Show(CompanyDB.GetAll().First(c => c.Name == "Acme Corp"));
            var open = Button("info@acme.example.com", ControlIconList.Internet);
            Assert.Equal(new[] { "http://acme.example.com" }, Browse(open.PerformClick, 10, "http://acme.example.com"));

            // An address without '@' opens nothing.
            Entries<EmailViewEntry>().Single().Email = "frontdesk";
            Assert.Empty(Browse(open.PerformClick, 1, "http://frontdesk", "http://"));
        }

        [Fact]
        public void HomePageButtonStartsTheBrowserOnTheHomePage()
        {
            Show(Ann);
            var open = Button("https://ann-lee.example.com/cv", ControlIconList.Internet);
            Assert.Equal("https://ann-lee.example.com/cv", open.Parent.Controls.OfType<TextEdit>().Single(t => t.Top == open.Top).Text);
            Assert.Equal(new[] { "https://ann-lee.example.com/cv" }, Browse(open.PerformClick, 10, "https://ann-lee.example.com/cv"));

            // Other schemes open nothing.
            Entries<HomePageViewEntry>().Single().HomePage = "ftp://files.example.com/cv";
            Assert.Empty(Browse(open.PerformClick, 1, "ftp://files.example.com/cv", "http://ftp://files.example.com/cv"));

            // Without a scheme, http:// is added.
            Show(CompanyDB.GetAll().First(c => c.Name == "Globex Ltd"));
            Assert.Equal(new[] { "http://globex.example.net/en" },
                Browse(Button("globex.example.net/en", ControlIconList.Internet).PerformClick, 10, "http://globex.example.net/en"));
        }

        [Fact]
        public void CallHandsTheLineManagerTheDialledNumber()
        {
            Show(Ann);
            Assert.Equal("Number to dial: (212)555-1234", Dialog(Button("+1 (212) 555-1234", ControlIconList.PhoneCall).PerformClick));
        }

        [Fact]
        public void DialledNumberRules()
        {
            Show(Ann);
            var call = TestSupport.All(m_summary).OfType<ImageButton>().Where(b => b.ImageIndex == ControlIconList.PhoneCall).ToList();
            Func<int, string> dial = i => Dialog(call[i].PerformClick).Replace("Number to dial: ", "");
            // Same country: no country code; a local number alone split 3-4; another country: prefix, code and a dash, and a
            // local number not of seven digits kept whole.
            Assert.Equal(new[] { "(212)555-1234", "555-9876", "01144-(7700)900123" }, new[] { dial(0), dial(1), dial(2) });

            SoftPhoneConfig.Current = new SoftPhoneConfig { CurrentCountryCode = "44", InternationalCallPrefix = "00" };
            Assert.Equal(new[] { "001-(212)555-1234", "(7700)900123" }, new[] { dial(0), dial(2) });
        }

        [Fact]
        public void SmsButtonIsAbsentWithoutTheLicenceAndItsClickOpensTheComposer()
        {
            Show(Ann);
            var buttons = TestSupport.All(m_summary).OfType<ImageButton>().ToList();
            Assert.Equal(3, buttons.Count(b => b.ImageIndex == ControlIconList.PhoneCall));
            Assert.DoesNotContain(buttons, b => b.ImageIndex == ControlIconList.SMS);

            // Behind the licence check: the click as the button would run it.
            var entry = Entries<PhoneNumberViewEntry>().First(e => e.PhoneNumber.IsSupportSMS);
            var click = typeof(PhoneNumberViewEntry).GetMethod("SMSImageButtonClick", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal("New text message to: Ann Lee" + Environment.NewLine + "Numbers: +44 (7700) 900123",
                Dialog(() => click.Invoke(entry, new object[] { null, EventArgs.Empty })));
        }
    }
}

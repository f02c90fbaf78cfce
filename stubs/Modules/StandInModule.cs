// Stand-in for the client's other modules (e-mail composer, line manager, SMS composer, note, task, opportunity, calendar and e-mail editors): each opens a small read-only dialog naming what it received.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Framework.Generic;
using PELDEBEX.Client.Framework.Note.Editor.EventArgs;
using PELDEBEX.Client.Framework.Phone.LineManager.EventArgs;
using PELDEBEX.Client.Framework.SMS;
using OpportunityItem = PELDEBEX.ServerCluster.Opportunity.Opportunity;
using TaskItem = PELDEBEX.ServerCluster.Task.Task;

namespace PELDEBEX.Client.Modules
{
    public class StandInModule : IModule
    {
        private static bool s_registered;
        private readonly string m_title;
        private readonly string m_key;

        public StandInModule(string title, string key)
        {
            m_title = title;
            m_key = key;
        }

        public static Form LastDialog { get; private set; }

        // Registers one module under each name or scope the page hands work to.
        public static void RegisterAll()
        {
            if (s_registered)
            {
                return;
            }
            s_registered = true;
            var open = StandardKeys.Open.ToString();
            Register(Actions.Shell_Ribbon, "E-mail composer", Actions.Email_New);
            Register(Actions.LineManager_PhoneCall, "Line manager", Actions.LineManager_PhoneNumberLoad);
            Register(Actions.SMS, "SMS composer", Actions.SMSTemplate_New);
            Register("Note.Editor.Modules.NoteEditor", "Note editor", "Note.Editor.SupportedKeys.ViewNoteDialog");
            Register("Task.Module.Viewer", "Task viewer", open);
            Register("Opportunity.Editor.Modules.OpportunityEditor", "Opportunity editor", open);
            Register("Calendar.Editor.Modules.CalendarEditor", "Calendar editor", "Calendar.Editor.SupportedKeys.ViewAppointment");
            Register("Email.Editor.Modules.EmailEditor", "E-mail editor", "Email.Editor.SupportedKeys.ViewEmail");
        }

        private static void Register(string name, string title, string key)
        {
            ModuleInfoCollection.InstanceOf().Register(name, new StandInModule(title, key));
        }

        public bool SupportsAction(string key)
        {
            return key == m_key;
        }

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            var dialog = new Form { Text = m_title, Size = new Size(420, 220), ShowInTaskbar = false };
            dialog.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Text = Describe(e) });
            dialog.Show();
            LastDialog = dialog;
            return null;
        }

        private static string Describe(EventArgs e)
        {
            var nl = Environment.NewLine;
            switch (e)
            {
                case ComposeNewEmailEventArgs a:
                    return "New e-mail to: " + string.Join("; ", a.Recipients.Select(r => r.Name + " <" + r.Address + ">"));
                case PhoneNumberLoadArgs a:
                    return "Number to dial: " + a.PhoneNumber;
                case NewSMSFromEntityItemEventArgs a:
                    var name = a.EntityItem is ContactItem contact ? contact.Name : a.EntityItem is CompanyItem company ? company.Name : a.EntityItem?.Id.ToString();
                    return "New text message to: " + name + nl + "Numbers: " + string.Join("; ", a.PhoneNumbers.Select(Library.ClientLibrary.PhoneNumber.FormatPhoneNumber));
                case ViewNoteArgs a:
                    return "Note: " + a.Subject + nl + "Created on: " + a.CreatedOn.ToLocalTime() + nl + "Id: " + a.Id + (a.ReadOnly ? nl + "Read-only: checked out by another user" : "");
                case ViewAppointmentArgs a:
                    return "Appointment: " + a.Calendar.Subject + nl + "Starts: " + a.Calendar.StartTime.ToLocalTime() + nl + "Id: " + a.Calendar.Id;
                case ViewEmailEventArgs a:
                    var email = ServerProvider.Server.EmailDB.Read(a.ItemId, true, false).Email;
                    return "E-mail: " + email.Subject + nl + "Sent on: " + email.SentOn.ToLocalTime() + nl + "Id: " + a.ItemId;
                case NewEventArgs<TaskItem> a:
                    return "Task: " + a.Item.Subject + nl + "Date: " + a.Item.Timestamp.ToLocalTime();
                case NewEventArgs<OpportunityItem> a:
                    return "Opportunity: " + a.Item.Name + nl + "Date: " + a.Item.Timestamp.ToLocalTime();
            }
            return e?.ToString();
        }
    }
}

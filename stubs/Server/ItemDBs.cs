// Stand-in for the CRM server's item, date-range and licence services: each answers from the in-memory copy of the data file.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Email;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Note;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Opportunity;
using PELDEBEX.ServerCluster.Task;

namespace PELDEBEX.ServerStandIn
{
    public class ItemStore<T>
    {
        protected readonly CrmServer m_server;
        readonly Func<T, Guid> m_id;
        readonly Func<T, DateTime> m_date;

        public ItemStore(CrmServer server, Func<T, Guid> id, Func<T, DateTime> date)
        {
            m_server = server;
            m_id = id;
            m_date = date;
        }

        internal List<T> Items { get; } = new List<T>();

        protected T Find(Guid id) => Items.First(i => m_id(i) == id);

        // Newest first, at most max items linked to the entity (and, when given, to the parent too).
        // At company level a company's items include those of its contacts.
        protected List<T> TopLatest(Entity entity, Entity parentEntity, bool companyLevel, int max, Func<T, bool> match = null)
        {
            var ids = new HashSet<Guid> { entity.Id };
            if (companyLevel && entity.EntityType == EntityType.Company)
            {
                ids.UnionWith(m_server.ListAllIds(EntityType.Company, entity.Id, EntityType.Contact, EntityRelationType.Contact));
            }
            return Items.Where(i => (match == null || match(i)) && m_server.LinksOf(m_id(i)).Overlaps(ids)
                                    && (parentEntity == null || m_server.LinksOf(m_id(i)).Contains(parentEntity.Id)))
                        .OrderByDescending(m_date).Take(max).ToList();
        }
    }

    public class ItemDB<T, TSet> : ItemStore<T> where TSet : ListViewSet<T>, new()
    {
        public ItemDB(CrmServer server, Func<T, Guid> id, Func<T, DateTime> date) : base(server, id, date) { }

        public TSet LoadAllTopLatest(Entity entity, bool isShared, int max)
        {
            return new TSet { Data = TopLatest(entity, null, isShared, max) };
        }
    }

    public class NoteDB : ItemDB<NoteListView, NoteListViewSet>
    {
        public NoteDB(CrmServer server) : base(server, i => i.Id, i => i.ModifiedOn) { }

        internal Dictionary<Guid, Note> Notes { get; } = new Dictionary<Guid, Note>();

        public NoteLong Read(Guid id, bool forEdit)
        {
            lock (Notes)
            {
                return new NoteLong { Note = CrmServer.Copy(Notes[id]), TempLoc = m_server.TempCopy(id, forEdit) };
            }
        }

        // A note is held by the first user who checks it out; the holder is returned.
        public Guid CheckOut(Guid noteId)
        {
            lock (Notes)
            {
                Note note = Notes[noteId];
                if (note.CheckoutUserId == Guid.Empty)
                {
                    note.CheckoutUserId = m_server.UserId;
                }
                return note.CheckoutUserId;
            }
        }
    }

    public class TaskDB : ItemDB<TaskListView, TaskListViewSet>
    {
        public TaskDB(CrmServer server) : base(server, i => i.Id, i => i.ModifiedOn) { }

        public Task Read(Guid id)
        {
            TaskListView task = Find(id);
            return new Task { Subject = task.Subject, Timestamp = task.ModifiedOn };
        }
    }

    public class OpportunityDB : ItemDB<OpportunityListView, OpportunityListViewSet>
    {
        public OpportunityDB(CrmServer server) : base(server, i => i.Id, i => i.ModifiedOn) { }

        public Opportunity Read(Guid id)
        {
            OpportunityListView opportunity = Find(id);
            return new Opportunity { Name = opportunity.Name, Timestamp = opportunity.ModifiedOn };
        }
    }

    public class EmailDB : ItemStore<Email>
    {
        public EmailDB(CrmServer server) : base(server, i => i.Id, i => i.SentOn) { }

        public EmailLong Read(Guid id, bool withBody, bool withAttachments)
        {
            Email email = Find(id);
            return new EmailLong { Email = email, ItemNews = new List<ItemNew> { new ItemNew { Direction = email.Direction } } };
        }

        public IEnumerable<Email> ReadTopLatest(Entity entity, Entity parentEntity, EntityLevel level, ItemDirection direction, int max)
        {
            return TopLatest(entity, parentEntity, level == EntityLevel.Company, max, e => e.Direction == direction);
        }
    }

    public class CalendarDB : ItemStore<Calendar>
    {
        public CalendarDB(CrmServer server) : base(server, i => i.Id, i => i.ModifiedOn) { }

        public CalendarLong Read(Guid id, bool forEdit)
        {
            return new CalendarLong { Calendar = Find(id), TempLoc = m_server.TempCopy(id, forEdit) };
        }

        public IEnumerable<Calendar> ReadTopLatest(Entity entity, Entity parentEntity, int max)
        {
            return TopLatest(entity, parentEntity, false, max);
        }
    }

    public class ProjectTypeDB
    {
        internal List<ProjectType> Types { get; } = new List<ProjectType>();

        public IEnumerable<ProjectType> LoadAll() => Types;
    }

    public class DateRangeDB
    {
        readonly CrmServer m_server;

        public DateRangeDB(CrmServer server)
        {
            m_server = server;
        }

        internal List<ContactToCompanyDateRange> Ranges { get; } = new List<ContactToCompanyDateRange>();

        public IList<ContactToCompanyDateRange> LoadAllByContactId(Guid contactId) => Load(r => r.ContactId == contactId);

        public IList<ContactToCompanyDateRange> LoadAllByCompanyId(Guid companyId) => Load(r => r.CompanyId == companyId);

        // Replaces every range of this contact and company with the given ones.
        public void Refresh(Guid contactId, Guid companyId, IList<ContactToCompanyDateRange> ranges)
        {
            lock (Ranges)
            {
                Ranges.RemoveAll(r => r.ContactId == contactId && r.CompanyId == companyId);
                foreach (ContactToCompanyDateRange range in ranges)
                {
                    ContactToCompanyDateRange copy = CrmServer.Copy(range);
                    copy.ContactId = contactId;
                    copy.CompanyId = companyId;
                    Ranges.Add(copy);
                }
            }
        }

        IList<ContactToCompanyDateRange> Load(Func<ContactToCompanyDateRange, bool> match)
        {
            lock (Ranges)
            {
                return Ranges.Where(match).Select(r =>
                {
                    ContactToCompanyDateRange copy = CrmServer.Copy(r);
                    Contact contact = m_server.Contacts[r.ContactId].Contact;
                    copy.ContactFirstName = contact.FirstName;
                    copy.ContactLastName = contact.LastName;
                    return copy;
                }).ToList();
            }
        }
    }

    public class LicenseDB
    {
        // The stand-in server holds no licence: every client feature is refused.
        public bool IsEnabled(ClientFeatureType feature) => false;
    }
}

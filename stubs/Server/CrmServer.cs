// Stand-in for the CRM server behind ServerProvider: an in-memory copy of a data file that answers the client's queries and keeps what the client writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Email;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Note;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Opportunity;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Task;
using CultureInfo = System.Globalization.CultureInfo;
using DateTimeStyles = System.Globalization.DateTimeStyles;

namespace PELDEBEX.ServerStandIn
{
    public class Relation
    {
        public Relation(Entity from, Entity to, EntityRelationType type)
        {
            From = from;
            To = to;
            Type = type;
        }

        public Entity From { get; }
        public Entity To { get; }
        public EntityRelationType Type { get; }
    }

    // The data file holds one element per record; its attributes carry the properties of the same name.
    // Ids are short keys, each turned into a Guid (a key that is already a Guid is kept).
    public class CrmServer
    {
        readonly Dictionary<Guid, HashSet<Guid>> m_itemLinks = new Dictionary<Guid, HashSet<Guid>>();
        readonly Dictionary<Guid, string> m_texts = new Dictionary<Guid, string>();
        readonly List<EntityMeta> m_contactMetas = new List<EntityMeta>();
        readonly List<EntityMeta> m_companyMetas = new List<EntityMeta>();
        readonly List<ProjectMeta> m_projectMetas = new List<ProjectMeta>();
        readonly ProjectPropertyCollection m_properties = new ProjectPropertyCollection();

        public CrmServer(string dataFile, Guid userId)
        {
            UserId = userId;
            ContactToCompanyDateRangeDB = new DateRangeDB(this);
            CalendarDB = new CalendarDB(this);
            EmailDB = new EmailDB(this);
            NoteDB = new NoteDB(this);
            TaskDB = new TaskDB(this);
            OpportunityDB = new OpportunityDB(this);
            PhoneDB = new ItemDB<PhoneListView, PhoneListViewSet>(this, i => i.Id, i => i.StartTime);
            WaybillDB = new ItemDB<WaybillListView, WaybillListViewSet>(this, i => i.Id, i => i.ModifiedOn);
            TicketDB = new ItemDB<TicketListView, TicketListViewSet>(this, i => i.Id, i => i.ModifiedOn);
            InvoiceBaseDB = new ItemDB<InvoiceBaseListView, InvoiceBaseListViewSet>(this, i => i.Id, i => i.ModifiedOn);
            SMSMainDB = new ItemDB<SMSMainListView, SMSMainListViewSet>(this, i => i.Id, i => i.ModifiedOn);

            var document = new XmlDocument();
            document.Load(dataFile);
            foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                Load(element);
            }
        }

        public Guid UserId { get; }
        public Dictionary<Guid, string> Users { get; } = new Dictionary<Guid, string>();
        public Dictionary<Guid, ContactLong> Contacts { get; } = new Dictionary<Guid, ContactLong>();
        public Dictionary<Guid, CompanyLong> Companies { get; } = new Dictionary<Guid, CompanyLong>();
        public Dictionary<Guid, ProjectLong> Projects { get; } = new Dictionary<Guid, ProjectLong>();
        public Dictionary<Guid, CategoryLong> Categories { get; } = new Dictionary<Guid, CategoryLong>();
        public List<Relation> Relations { get; } = new List<Relation>();
        public DateRangeDB ContactToCompanyDateRangeDB { get; }
        public CalendarDB CalendarDB { get; }
        public EmailDB EmailDB { get; }
        public NoteDB NoteDB { get; }
        public TaskDB TaskDB { get; }
        public OpportunityDB OpportunityDB { get; }
        public ItemDB<PhoneListView, PhoneListViewSet> PhoneDB { get; }
        public ItemDB<WaybillListView, WaybillListViewSet> WaybillDB { get; }
        public ItemDB<TicketListView, TicketListViewSet> TicketDB { get; }
        public ItemDB<InvoiceBaseListView, InvoiceBaseListViewSet> InvoiceBaseDB { get; }
        public ItemDB<SMSMainListView, SMSMainListViewSet> SMSMainDB { get; }
        public ProjectTypeDB ProjectTypeDB { get; } = new ProjectTypeDB();
        public LicenseDB LicenseDB { get; } = new LicenseDB();

        public static Guid Key(string key)
        {
            return Guid.TryParse(key, out Guid id) ? id : new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key)));
        }

        public static T Copy<T>(T source) where T : new()
        {
            T copy = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                property.SetValue(copy, property.GetValue(source));
            }
            return copy;
        }

        public Guid[] ListAllIds(EntityType entityType, Guid id, EntityType relatedType, EntityRelationType relationType)
        {
            return Relations.Where(r => r.From.EntityType == entityType && r.From.Id == id && r.To.EntityType == relatedType && r.Type == relationType)
                            .Select(r => r.To.Id).Distinct().ToArray();
        }

        internal HashSet<Guid> LinksOf(Guid itemId)
        {
            return m_itemLinks.TryGetValue(itemId, out HashSet<Guid> links) ? links : new HashSet<Guid>();
        }

        // Opening an item for editing hands out a working copy of its text in a temporary file.
        internal string TempCopy(Guid itemId, bool forEdit)
        {
            if (!forEdit)
            {
                return null;
            }
            string path = Path.Combine(Path.GetTempPath(), itemId + ".txt");
            File.WriteAllText(path, m_texts.TryGetValue(itemId, out string text) ? text : "");
            return path;
        }

        void Load(XmlElement e)
        {
            Guid id = Key(e.GetAttribute("Id"));
            if (e.HasAttribute("Links"))
            {
                m_itemLinks[id] = new HashSet<Guid>(Keys(e, "Links"));
            }
            if (e.HasAttribute("Text"))
            {
                m_texts[id] = e.GetAttribute("Text");
            }
            switch (e.Name)
            {
                case "User":
                    Users[id] = e.GetAttribute("Name");
                    break;
                case "Category":
                    Categories[id] = Shared(new CategoryLong { Category = Fill<Category>(e) }, e);
                    break;
                case "Contact":
                    var contact = Addressed(new ContactLong { Contact = Fill<Contact>(e), ContactMetas = m_contactMetas }, e);
                    if (e.HasAttribute("Photo"))
                    {
                        contact.Photos.Add(new Photo { PictureStream = Convert.FromBase64String(e.GetAttribute("Photo")) });
                    }
                    Contacts[id] = contact;
                    Relate(EntityType.Contact, id, EntityType.Company, Keys(e, "Companies"), EntityRelationType.Contact);
                    Relate(EntityType.Contact, id, EntityType.Category, Keys(e, "Categories"), EntityRelationType.Contact);
                    break;
                case "Company":
                    Companies[id] = Addressed(new CompanyLong { Company = Fill<Company>(e), CompanyMetas = m_companyMetas }, e);
                    Relate(EntityType.Company, id, EntityType.Category, Keys(e, "Categories"), EntityRelationType.Contact);
                    break;
                case "Project":
                    var project = Shared(new ProjectLong { Project = Fill<Project>(e), Properties = m_properties, ProjectMetas = m_projectMetas }, e);
                    project.BusinessEntities.AddRange(Keys(e, "Categories").Select(k => new Entity(EntityType.Category, k)));
                    Fields(project.Extension, e);
                    Projects[id] = project;
                    Relate(EntityType.Project, id, EntityType.Contact, Keys(e, "Contacts"), EntityRelationType.Project);
                    Relate(EntityType.Project, id, EntityType.Company, Keys(e, "Companies"), EntityRelationType.Project);
                    foreach (Guid parent in Keys(e, "Parent"))
                    {
                        Relate(EntityType.Project, parent, EntityType.Project, new[] { id }, EntityRelationType.ChildEntity);
                    }
                    break;
                case "ProjectType":
                    ProjectTypeDB.Types.Add(Fill<ProjectType>(e));
                    break;
                case "ProjectProperty":
                    m_properties[id] = Fill<ProjectProperty>(e);
                    break;
                case "EntityMeta":
                    (e.GetAttribute("For") == "Company" ? m_companyMetas : m_contactMetas).Add(Fill<EntityMeta>(e));
                    break;
                case "ProjectMeta":
                    var meta = Fill<ProjectMeta>(e);
                    meta.MetaTypes.AddRange(Keys(e, "Types").Select(k => new ProjectMetaType { Id = k }));
                    m_projectMetas.Add(meta);
                    break;
                case "DateRange":
                    ContactToCompanyDateRangeDB.Ranges.Add(Fill<ContactToCompanyDateRange>(e));
                    break;
                case "Note":
                    NoteDB.Items.Add(Fill<NoteListView>(e));
                    NoteDB.Notes[id] = Fill<Note>(e);
                    break;
                case "Task":
                    TaskDB.Items.Add(Fill<TaskListView>(e));
                    break;
                case "Opportunity":
                    var opportunity = Fill<OpportunityListView>(e);
                    if (e.HasAttribute("Won"))
                    {
                        opportunity.Stage = new OpportunityStage { IsCompletedWon = bool.Parse(e.GetAttribute("Won")) };
                    }
                    OpportunityDB.Items.Add(opportunity);
                    break;
                case "Email":
                    EmailDB.Items.Add(Fill<Email>(e));
                    break;
                case "Calendar":
                    CalendarDB.Items.Add(Fill<Calendar>(e));
                    break;
                case "Call":
                    PhoneDB.Items.Add(Fill<PhoneListView>(e));
                    break;
                case "Waybill":
                    WaybillDB.Items.Add(Fill<WaybillListView>(e));
                    break;
                case "Ticket":
                    TicketDB.Items.Add(Fill<TicketListView>(e));
                    break;
                case "Invoice":
                    InvoiceBaseDB.Items.Add(Fill<InvoiceBaseListView>(e));
                    break;
                case "SMS":
                    SMSMainDB.Items.Add(Fill<SMSMainListView>(e));
                    break;
            }
        }

        // Contact and company relations are seen from both sides; a parent project lists its child projects only.
        void Relate(EntityType fromType, Guid fromId, EntityType toType, IEnumerable<Guid> toIds, EntityRelationType type)
        {
            foreach (Guid toId in toIds)
            {
                Relations.Add(new Relation(new Entity(fromType, fromId), new Entity(toType, toId), type));
                if (type != EntityRelationType.ChildEntity)
                {
                    Relations.Add(new Relation(new Entity(toType, toId), new Entity(fromType, fromId), type));
                }
            }
        }

        static T Shared<T>(T record, XmlElement e) where T : SharedLong
        {
            record.SharedToUsers.AddRange(Keys(e, "SharedTo"));
            return record;
        }

        static T Addressed<T>(T record, XmlElement e) where T : AddressedLong
        {
            record.PhoneNumbers.AddRange(Children<PhoneNumber>(e));
            record.EmailAddresses.AddRange(Children<EmailAddress>(e));
            record.PostAddresses.AddRange(Children<PostAddress>(e));
            Fields(record.Extension, e);
            return Shared(record, e);
        }

        // <Field Name=".." Text=".."/>, Date="..", or List="a|b".
        static void Fields(SpecialExtensionContainer container, XmlElement e)
        {
            foreach (XmlElement field in e.GetElementsByTagName("Field"))
            {
                container.Extensions[field.GetAttribute("Name")] = field.HasAttribute("Date") ? Parse(field.GetAttribute("Date"), typeof(DateTime))
                    : field.HasAttribute("List") ? field.GetAttribute("List").Split('|').ToList()
                    : (object)field.GetAttribute("Text");
            }
        }

        static IEnumerable<T> Children<T>(XmlElement e) where T : new()
        {
            return e.GetElementsByTagName(typeof(T).Name).OfType<XmlElement>().Select(Fill<T>);
        }

        static IEnumerable<Guid> Keys(XmlElement e, string name)
        {
            return e.GetAttribute(name).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Key).ToList();
        }

        static T Fill<T>(XmlElement e) where T : new()
        {
            T record = new T();
            foreach (XmlAttribute attribute in e.Attributes)
            {
                var property = typeof(T).GetProperty(attribute.Name);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(record, Parse(attribute.Value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType));
                }
            }
            return record;
        }

        static object Parse(string text, Type type)
        {
            if (type == typeof(Guid))
            {
                return Key(text);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            }
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

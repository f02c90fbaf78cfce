/*
 * Defines entity records for contacts, companies, categories and projects, with their contact
 * details and custom-field metadata. The "Long" classes bundle a record with its related lists.
 * Most types are plain property bags. The ones with logic are PostAddress.ToString, the lenient
 * indexers of ProjectPropertyCollection and ExtensionDictionary, the Description comparer, and
 * CustomField.GetValue, which renders a custom-field value by its DataType. SharedLong holds the
 * users an entity is shared with, and AddressedLong adds phone, e-mail, postal and extension data
 * for contacts and companies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.ServerCluster.Entity
{
    public static class Constants
    {
        public static readonly Guid RootCategoryId = new Guid("00000000-0000-0000-0000-0000000000a1");
        public static readonly Guid PublicCategoryId = new Guid("00000000-0000-0000-0000-0000000000a2");
    }

    public enum EntityRelationType { Contact, Project, ChildEntity }

    public enum DataType { Text, Date, List, URL, Email }

    public enum ProjectPropertyType { Priority, Status, Type }

    public class Contact
    {
        public Guid Id { get; set; }
        public Guid SystemId { get; set; }
        public string Prefix { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string Comment { get; set; }
        public string Homepage { get; set; }
        public Guid OwnerId { get; set; }
        public DateTime Birthday { get; set; }
        public DateTime LastActivityTime { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
        public double Priority { get; set; }
    }

    public class Company
    {
        public Guid Id { get; set; }
        public Guid SystemId { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string Homepage { get; set; }
        public Guid OwnerId { get; set; }
        public DateTime LastActivityTime { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
        public double Priority { get; set; }
    }

    public class Category
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
        public string Name { get; set; }
        public Guid OwnerId { get; set; }
        public string Comment { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class Project
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid TypeId { get; set; }
        /// <summary>
        /// Status and Priority hold Guid ids, not names or icon numbers.
        /// </summary>
        public Guid Status { get; set; }
        public Guid Priority { get; set; }
        public Guid OwnerId { get; set; }
        public bool ShareItems { get; set; }
        public string TicketId { get; set; }
        public string Comment { get; set; }
        public double PercentComplete { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class Photo
    {
        public byte[] PictureStream { get; set; }
    }

    public class EmailAddress
    {
        public string Label { get; set; }
        public string Email { get; set; }
        public bool IsDefault { get; set; }
    }

    public class PostAddress
    {
        public string Label { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string Street3 { get; set; }
        public string Street4 { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public bool IsDefault { get; set; }

        public override string ToString()
        {
            // Label and IsDefault are left out and blank parts are skipped. Street1 "1 Main St",
            // City "Springfield" and Zip "12345" give "1 Main St, Springfield, 12345"; an
            // all-blank address gives "".
            return string.Join(", ", new[] { Street1, Street2, Street3, Street4, City, Region, Country, Zip }.Where(s => !string.IsNullOrWhiteSpace(s)));
        }
    }

    public class ProjectType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int IconIndex { get; set; }
    }

    public class ProjectProperty
    {
        public string Name { get; set; }
        public int IconIndex { get; set; }
    }

    public class ProjectPropertyCollection : Dictionary<Guid, ProjectProperty>
    {
        /// <summary>
        /// Hides the base indexer so a missing id reads as null instead of throwing. This holds
        /// only through this type; through a Dictionary reference the base indexer still throws.
        /// </summary>
        public new ProjectProperty this[Guid id]
        {
            get { return TryGetValue(id, out ProjectProperty property) ? property : null; }
            set { base[id] = value; }
        }
    }

    public class EntityMeta
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DataType DataType { get; set; }
    }

    public class ProjectMetaType
    {
        public Guid Id { get; set; }
    }

    public class ProjectMeta : EntityMeta
    {
        public List<ProjectMetaType> MetaTypes { get; } = new List<ProjectMetaType>();
    }

    public class EntityMetaComparer : IComparer<EntityMeta>
    {
        public int Compare(EntityMeta x, EntityMeta y)
        {
            // x and y must not be null. Descriptions compare by current culture, and a null
            // Description sorts before any text.
            return string.Compare(x.Description, y.Description, StringComparison.CurrentCulture);
        }
    }

    public static class CustomField
    {
        public static string GetValue(EntityMeta meta, object value)
        {
            // value must be non-null and match the DataType: a boxed DateTime for Date and an
            // IList<string> for List. Otherwise the cast or the ToString call throws.
            switch (meta.DataType)
            {
                case DataType.Date:
                    return ((DateTime)value).ToShortDateString();
                case DataType.List:
                    // Blank entries are dropped: ["a", " ", "b"] gives "a, b".
                    return string.Join(", ", ((IList<string>)value).Where(s => !string.IsNullOrWhiteSpace(s)));
                default:
                    // Text, URL and Email all fall through to ToString.
                    return value.ToString();
            }
        }
    }

    public class ExtensionDictionary : Dictionary<string, object>
    {
        public new object this[string name]
        {
            // As with ProjectPropertyCollection, a missing name gives null only through this
            // type's indexer.
            get { return TryGetValue(name, out object value) ? value : null; }
            set { base[name] = value; }
        }
    }

    public class SpecialExtensionContainer
    {
        public ExtensionDictionary Extensions { get; } = new ExtensionDictionary();
    }

    public class SharedLong
    {
        /// <summary>
        /// Collection properties in these classes are get-only and created with the object. They
        /// start empty and can be filled but not replaced, whereas the settable record and meta
        /// properties may be null.
        /// </summary>
        public List<Guid> SharedToUsers { get; } = new List<Guid>();
    }

    public class AddressedLong : SharedLong
    {
        public List<PhoneNumber> PhoneNumbers { get; } = new List<PhoneNumber>();
        public List<EmailAddress> EmailAddresses { get; } = new List<EmailAddress>();
        public List<PostAddress> PostAddresses { get; } = new List<PostAddress>();
        public SpecialExtensionContainer Extension { get; } = new SpecialExtensionContainer();
    }

    public class ContactLong : AddressedLong
    {
        public Contact Contact { get; set; }
        public List<Photo> Photos { get; } = new List<Photo>();
        public IEnumerable<EntityMeta> ContactMetas { get; set; }
    }

    public class CompanyLong : AddressedLong
    {
        public Company Company { get; set; }
        public IEnumerable<EntityMeta> CompanyMetas { get; set; }
    }

    public class CategoryLong : SharedLong
    {
        public Category Category { get; set; }
    }

    public class ProjectLong : SharedLong
    {
        public Project Project { get; set; }
        /// <summary>
        /// Settable, so unlike the get-only lists it can be null.
        /// </summary>
        public ProjectPropertyCollection Properties { get; set; }
        public List<PELDEBEX.ServerCluster.Object.Entity> BusinessEntities { get; } = new List<PELDEBEX.ServerCluster.Object.Entity>();
        public SpecialExtensionContainer Extension { get; } = new SpecialExtensionContainer();
        public IEnumerable<ProjectMeta> ProjectMetas { get; set; }
    }
}

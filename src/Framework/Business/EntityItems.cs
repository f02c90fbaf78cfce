/*
 * Holds small, read-only views of entities for lists and lookups: type, id and display name. Each
 * subclass fixes its entity type in the base constructor and adds its own fields. Entity builds a
 * new server Entity from the type and id on every read. UserItem stands apart and carries only a
 * name.
 */
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business
{
    public interface IEntityItem
    {
        EntityType EntityType { get; }
        PELDEBEX.ServerCluster.Object.Entity Entity { get; }
        Guid Id { get; }
    }

    public abstract class EntityItemBase : IEntityItem
    {
        protected EntityItemBase(EntityType entityType, Guid id, string name)
        {
            EntityType = entityType;
            Id = id;
            Name = name;
        }

        public EntityType EntityType { get; }
        public Guid Id { get; }
        public string Name { get; }
        /// <summary>
        /// A new server Entity object is made on each get, not stored.
        /// </summary>
        public PELDEBEX.ServerCluster.Object.Entity Entity => new PELDEBEX.ServerCluster.Object.Entity(EntityType, Id);
    }

    public class ContactItem : EntityItemBase
    {
        /// <summary>
        /// The name drops stray spaces. "Ann" and "" give "Ann", and a null first name with "Lee"
        /// gives " Lee", trimmed to "Lee", because string concatenation treats null as empty.
        /// </summary>
        public ContactItem(Guid id, string firstName, string lastName, Guid contactSystemId)
            : base(EntityType.Contact, id, (firstName + " " + lastName).Trim())
        {
            FirstName = firstName;
            LastName = lastName;
            ContactSystemId = contactSystemId;
        }

        public string FirstName { get; }
        public string LastName { get; }
        public Guid ContactSystemId { get; }
        /// <summary>
        /// True when the contact's system id is anything but Guid.Empty.
        /// </summary>
        public bool IfSystem => ContactSystemId != Guid.Empty;
    }

    public class CompanyItem : EntityItemBase
    {
        public CompanyItem(Guid id, string name, Guid companySystemId)
            : base(EntityType.Company, id, name)
        {
            CompanySystemId = companySystemId;
        }

        public Guid CompanySystemId { get; }
        public bool IfSystem => CompanySystemId != Guid.Empty;
    }

    public class ProjectItem : EntityItemBase
    {
        public ProjectItem(Guid id, string name, Guid typeId, bool shareItems)
            : base(EntityType.Project, id, name)
        {
            TypeId = typeId;
            ShareItems = shareItems;
        }

        public Guid TypeId { get; }
        public bool ShareItems { get; }
    }

    public class CategoryItem : EntityItemBase
    {
        /// <summary>
        /// CategoryDB passes the root-first path and the same path without the root category.
        /// </summary>
        public CategoryItem(Guid id, string name, string path, string fullPathWithoutAllCategories)
            : base(EntityType.Category, id, name)
        {
            Path = path;
            FullPathWithoutAllCategories = fullPathWithoutAllCategories;
        }

        public string Path { get; }
        public string FullPathWithoutAllCategories { get; }
    }

    public class UserItem
    {
        public UserItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

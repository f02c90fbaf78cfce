/*
 * Builds lookup caches of contacts, companies, projects, categories and users from a loaded server
 * and finds entries in them by id. Each cache class swaps in a whole new dictionary on Load, and
 * its lookups return null for an unknown id. The Read methods skip the caches and look in
 * ServerProvider.Server's own dictionaries, so they see the live server objects. CommonDB picks
 * the cache from the entity's type, and any type other than contact, company or project goes to
 * the category cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerStandIn;

namespace PELDEBEX.Client.Access.Cache.Shared
{
    internal static class Lookup
    {
        /// <summary>
        /// TryGetValue keeps a missing id from throwing, so every caller here gets null for an
        /// unknown id.
        /// </summary>
        public static T Find<T>(IDictionary<Guid, T> items, Guid id) where T : class
        {
            return items.TryGetValue(id, out T item) ? item : null;
        }
    }

    public static class ContactDB
    {
        static Dictionary<Guid, ContactItem> s_items = new Dictionary<Guid, ContactItem>();

        internal static void Load(CrmServer server)
        {
            // Assigning a new dictionary replaces the old one in one step, so a reader sees either
            // the old cache or the new one. ToDictionary throws ArgumentException if two contacts
            // share an Id.
            s_items = server.Contacts.Values.Select(c => new ContactItem(c.Contact.Id, c.Contact.FirstName, c.Contact.LastName, c.Contact.SystemId)).ToDictionary(i => i.Id);
        }

        public static ContactItem ContactFromContactId(Guid id) => Lookup.Find(s_items, id);

        public static ContactLong Read(Guid id) => Lookup.Find(ServerProvider.Server.Contacts, id);

        /// <summary>
        /// Returns a new list sorted by the display name, which ContactItem builds as first name, a
        /// space and last name, then trimmed.
        /// </summary>
        public static IList<ContactItem> GetAll() => s_items.Values.OrderBy(i => i.Name).ToList();
    }

    public static class CompanyDB
    {
        static Dictionary<Guid, CompanyItem> s_items = new Dictionary<Guid, CompanyItem>();

        internal static void Load(CrmServer server)
        {
            s_items = server.Companies.Values.Select(c => new CompanyItem(c.Company.Id, c.Company.Name, c.Company.SystemId)).ToDictionary(i => i.Id);
        }

        public static CompanyItem CompanyFromCompanyId(Guid id) => Lookup.Find(s_items, id);

        public static CompanyLong Read(Guid id) => Lookup.Find(ServerProvider.Server.Companies, id);

        public static IList<CompanyItem> GetAll() => s_items.Values.OrderBy(i => i.Name).ToList();
    }

    public static class ProjectDB
    {
        static Dictionary<Guid, ProjectItem> s_items = new Dictionary<Guid, ProjectItem>();

        internal static void Load(CrmServer server)
        {
            // ShareItems and TypeId are copied from the server project when the cache is built, so
            // later server changes show only after the next Load.
            s_items = server.Projects.Values.Select(p => new ProjectItem(p.Project.Id, p.Project.Name, p.Project.TypeId, p.Project.ShareItems)).ToDictionary(i => i.Id);
        }

        public static ProjectItem ProjectFromProjectId(Guid id) => Lookup.Find(s_items, id);

        public static ProjectLong Read(Guid id) => Lookup.Find(ServerProvider.Server.Projects, id);

        public static IList<ProjectItem> GetAll() => s_items.Values.OrderBy(i => i.Name).ToList();
    }

    public static class CategoryDB
    {
        static Dictionary<Guid, CategoryItem> s_items = new Dictionary<Guid, CategoryItem>();

        internal static void Load(CrmServer server)
        {
            s_items = server.Categories.Values.Select(c => Create(server, c.Category)).ToDictionary(i => i.Id);
        }

        // The path runs from the root category down, e.g. "All Categories\Customers\VIP".
        static CategoryItem Create(CrmServer server, Category category)
        {
            // Walks up through ParentId until the parent lookup returns null; inserting at index 0
            // leaves the root first. For VIP under Customers under the root category, the chain is
            // root, Customers, VIP, the first path is "All Categories\Customers\VIP" and the
            // second drops the root id to give "Customers\VIP".
            var chain = new List<Category>();
            for (Category c = category; c != null; c = Lookup.Find(server.Categories, c.ParentId)?.Category)
            {
                chain.Insert(0, c);
            }
            return new CategoryItem(category.Id, category.Name,
                string.Join("\\", chain.Select(c => c.Name)),
                string.Join("\\", chain.Where(c => c.Id != Constants.RootCategoryId).Select(c => c.Name)));
        }

        public static CategoryItem CategoryFromCategoryId(Guid id) => Lookup.Find(s_items, id);

        public static CategoryLong Read(Guid id) => Lookup.Find(ServerProvider.Server.Categories, id);

        /// <summary>
        /// Sorts by full path, so a parent comes before its own children because its path is a
        /// prefix of theirs.
        /// </summary>
        public static IList<CategoryItem> GetAll() => s_items.Values.OrderBy(i => i.Path).ToList();
    }

    public static class UserDB
    {
        static Dictionary<Guid, UserItem> s_items = new Dictionary<Guid, UserItem>();

        internal static void Load(CrmServer server)
        {
            // Keys are taken from the server's user dictionary, and each value is passed to
            // UserItem as its name.
            s_items = server.Users.ToDictionary(u => u.Key, u => new UserItem(u.Value));
        }

        public static UserItem UserFromUserId(Guid id) => Lookup.Find(s_items, id);
    }

    public static class EntityRelationDB
    {
        public static Guid[] ListAllIds(EntityType entityType, Guid id, EntityType relatedType, EntityRelationType relationType)
        {
            // Goes straight to the current server on every call; nothing is cached.
            return ServerProvider.Server.ListAllIds(entityType, id, relatedType, relationType);
        }
    }

    public static class CommonDB
    {
        public static IEntityItem GetEntityItem(PELDEBEX.ServerCluster.Object.Entity entity)
        {
            // Any entity type not matched below, such as a user or an email, is looked up as a
            // category and yields null when the id is not a category id.
            switch (entity.EntityType)
            {
                case EntityType.Contact:
                    return ContactDB.ContactFromContactId(entity.Id);
                case EntityType.Company:
                    return CompanyDB.CompanyFromCompanyId(entity.Id);
                case EntityType.Project:
                    return ProjectDB.ProjectFromProjectId(entity.Id);
                default:
                    return CategoryDB.CategoryFromCategoryId(entity.Id);
            }
        }
    }
}

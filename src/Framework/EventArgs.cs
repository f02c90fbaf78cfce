/*
 * Event payload classes passed through module actions and raised events, grouped by feature
 * namespace. Each one takes its values in the constructor and exposes them read-only;
 * NewEmailEventArgs.BinaryFilePath is the only settable one. Lists and arrays are stored as given,
 * so a caller's later changes to them show through. Utils.ConvertEntityType maps the four entity
 * types shown in the navigation bar to their bar items.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework
{
    public class MultiEntityArgs : EventArgs
    {
        public MultiEntityArgs(IList<IEntityItem> entities)
        {
            Entities = entities;
        }

        /// <summary>
        /// Chains to the one-argument constructor so Entities is set in one place; that constructor
        /// leaves ParentEntity null.
        /// </summary>
        public MultiEntityArgs(IList<IEntityItem> entities, IEntityItem parentEntity, PELDEBEX.ServerCluster.Entity.EntityRelationType parentRelation)
            : this(entities)
        {
            ParentEntity = parentEntity;
            ParentRelation = parentRelation;
        }

        public IList<IEntityItem> Entities { get; }
        public IEntityItem ParentEntity { get; }
        // Null when there is no parent.
        public PELDEBEX.ServerCluster.Entity.EntityRelationType? ParentRelation { get; }
    }

    public class RefreshEntityArgs : EventArgs
    {
        /// <summary>
        /// Carries server Entity values rather than cached items, so it works for entities that
        /// have no cache entry.
        /// </summary>
        public RefreshEntityArgs(IList<PELDEBEX.ServerCluster.Object.Entity> entities)
        {
            Entities = entities;
        }

        public IList<PELDEBEX.ServerCluster.Object.Entity> Entities { get; }
    }
}

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    public class SelectItemsArgs : System.EventArgs
    {
        /// <summary>
        /// The type is passed on its own, so even an empty Items array says which kind of entity
        /// was selected.
        /// </summary>
        public SelectItemsArgs(EntityType entityType, IEntityItem[] items)
        {
            EntityType = entityType;
            Items = items;
        }

        public EntityType EntityType { get; }
        public IEntityItem[] Items { get; }
    }
}

namespace PELDEBEX.Client.Framework.Main.Shell.Types
{
    public enum NavBarEntityType
    {
        Contacts,
        Companies,
        Projects,
        Categories
    }

    public static class Utils
    {
        public static NavBarEntityType ConvertEntityType(EntityType entityType)
        {
            // Each singular entity type maps to its plural bar item, for example Company to
            // Companies.
            switch (entityType)
            {
                case EntityType.Contact:
                    return NavBarEntityType.Contacts;
                case EntityType.Company:
                    return NavBarEntityType.Companies;
                case EntityType.Project:
                    return NavBarEntityType.Projects;
                case EntityType.Category:
                    return NavBarEntityType.Categories;
            }
            // Any other entity type, such as a user, has no bar item and throws.
            throw new ArgumentOutOfRangeException(nameof(entityType));
        }
    }
}

namespace PELDEBEX.Client.Framework.Main.Shell.EventArgs
{
    public class ShowNavBarItemArgs : System.EventArgs
    {
        public ShowNavBarItemArgs(PELDEBEX.Client.Framework.Main.Shell.Types.NavBarEntityType navBarItem)
        {
            NavBarItem = navBarItem;
        }

        public PELDEBEX.Client.Framework.Main.Shell.Types.NavBarEntityType NavBarItem { get; }
    }
}

namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    public class IdEventArgs : System.EventArgs
    {
        public IdEventArgs(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}

namespace PELDEBEX.Client.Framework.Calendar.Editor.EventArgs
{
    public class ViewAppointmentArgs : System.EventArgs
    {
        public ViewAppointmentArgs(PELDEBEX.ServerCluster.Calendar.Calendar calendar, object tempLoc)
        {
            Calendar = calendar;
            TempLoc = tempLoc;
        }

        public PELDEBEX.ServerCluster.Calendar.Calendar Calendar { get; }
        public object TempLoc { get; }
    }
}

namespace PELDEBEX.Client.Framework.Email.Action.EventArgs
{
    public class NewEmailEventArgs : System.EventArgs
    {
        public NewEmailEventArgs(ItemDirection direction, PELDEBEX.ServerCluster.Email.Email email)
        {
            Direction = direction;
            Email = email;
            // ItemId is copied from the email at construction, so a null email throws here.
            ItemId = email.Id;
        }

        public ItemDirection Direction { get; }
        public PELDEBEX.ServerCluster.Email.Email Email { get; }
        public Guid ItemId { get; }
        // Set only when the message was saved to a file; nothing here does that.
        public string BinaryFilePath { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Email.Editor.EventArgs
{
    public class ComposeNewEmailEventArgs : System.EventArgs
    {
        public ComposeNewEmailEventArgs(List<PELDEBEX.Utils.Mail.EmailRecipient> recipients)
        {
            Recipients = recipients;
        }

        public List<PELDEBEX.Utils.Mail.EmailRecipient> Recipients { get; }
    }

    public class ViewEmailEventArgs : System.EventArgs
    {
        /// <summary>
        /// This form sets TempLoc and leaves MessageId and BinaryFilePath null.
        /// </summary>
        public ViewEmailEventArgs(Guid itemId, object tempLoc)
        {
            ItemId = itemId;
            TempLoc = tempLoc;
        }

        /// <summary>
        /// This form sets the message id and file path and leaves TempLoc null.
        /// </summary>
        public ViewEmailEventArgs(Guid itemId, string messageId, string binaryFilePath)
        {
            ItemId = itemId;
            MessageId = messageId;
            BinaryFilePath = binaryFilePath;
        }

        public Guid ItemId { get; }
        public object TempLoc { get; }
        public string MessageId { get; }
        public string BinaryFilePath { get; }
    }
}

namespace PELDEBEX.Client.Framework.Note.Editor.EventArgs
{
    public class ViewNoteArgs : System.EventArgs
    {
        /// <summary>
        /// Chains with readOnly false, so notes opened this way are editable.
        /// </summary>
        public ViewNoteArgs(Guid id, Guid commentId, object tempLoc, DateTime createdOn, string subject)
            : this(id, commentId, tempLoc, createdOn, false, subject)
        {
        }

        public ViewNoteArgs(Guid id, Guid commentId, object tempLoc, DateTime createdOn, bool readOnly, string subject)
        {
            Id = id;
            CommentId = commentId;
            TempLoc = tempLoc;
            CreatedOn = createdOn;
            ReadOnly = readOnly;
            Subject = subject;
        }

        public Guid Id { get; }
        public Guid CommentId { get; }
        public object TempLoc { get; }
        public DateTime CreatedOn { get; }
        public bool ReadOnly { get; }
        public string Subject { get; }
    }
}

namespace PELDEBEX.Client.Framework.Phone.LineManager.EventArgs
{
    public class PhoneNumberLoadArgs : System.EventArgs
    {
        public PhoneNumberLoadArgs(string phoneNumber)
        {
            PhoneNumber = phoneNumber;
        }

        public string PhoneNumber { get; }
    }
}

namespace PELDEBEX.Client.Framework.SMS
{
    public class NewSMSFromEntityItemEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the entity and the list of phone numbers offered for the message.
        /// </summary>
        public NewSMSFromEntityItemEventArgs(IEntityItem entityItem, List<PELDEBEX.ServerCluster.Property.PhoneNumber> phoneNumbers)
        {
            EntityItem = entityItem;
            PhoneNumbers = phoneNumbers;
        }

        public IEntityItem EntityItem { get; }
        public List<PELDEBEX.ServerCluster.Property.PhoneNumber> PhoneNumbers { get; }
    }
}

namespace PELDEBEX.Client.Framework.Generic
{
    public enum StandardKeys
    {
        /// <summary>
        /// Passed through the generic PerformAction, where ToString turns it into the key "Open".
        /// </summary>
        Open
    }

    /// <summary>
    /// Payload for a newly made item of type T, with the user id and whether to open it.
    /// </summary>
    public class NewEventArgs<T> : EventArgs
    {
        public NewEventArgs(T item, Guid userId, bool open)
        {
            Item = item;
            UserId = userId;
            Open = open;
        }

        public T Item { get; }
        public Guid UserId { get; }
        public bool Open { get; }
    }
}

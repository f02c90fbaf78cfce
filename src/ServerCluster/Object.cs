/*
 * Declares the entity, item and direction enums and Entity, an immutable pair of an entity kind
 * and an id, both fixed by its constructor.
 */
using System;

namespace PELDEBEX.ServerCluster.Object
{
    public enum EntityType { Category, Company, Contact, Project }

    public enum ItemType { Unknown, Attachment, Contact, Note, Task, Calendar, Email, Opportunity, PhoneCall, Sales, Waybill, Ticket, SMS }

    public enum ItemDirection { Unknown, Incoming, Outgoing }

    public class Entity
    {
        public Entity(EntityType entityType, Guid id)
        {
            EntityType = entityType;
            Id = id;
        }

        public EntityType EntityType { get; }
        public Guid Id { get; }
    }
}

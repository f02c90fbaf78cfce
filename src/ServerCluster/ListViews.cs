/*
 * Declares the list-row types for item lists, one for each ItemList kind except Email. Each row
 * type has a ListViewSet subclass whose Data carries the rows. The GetEntityLevel extension
 * decides whether an item list is read at contact or company level. InvoiceType separates invoices
 * from credit notes within the invoice rows.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Entity
{
    public enum EntityLevel { Contact, Company }

    public enum ItemList { Email, Opportunity, Phone, Task, Note, Waybill, Ticket, Invoice, SMS }

    public static class ItemListLevels
    {
        // Companies keep every item list at company level: a company's lists include the items of its contacts.
        public static EntityLevel GetEntityLevel(this ItemList list, EntityType entityType)
        {
            // The result depends on entityType alone: Company gives Company level, and Category,
            // Contact and Project all give Contact level, whatever the list.
            return entityType == EntityType.Company ? EntityLevel.Company : EntityLevel.Contact;
        }
    }

    public enum InvoiceType { Invoice, CreditNote }

    public class ListViewSet<T>
    {
        /// <summary>
        /// Settable and not initialized, so Data is null until assigned.
        /// </summary>
        public List<T> Data { get; set; }
    }

    public class OpportunityStage
    {
        public bool IsCompletedWon { get; set; }
    }

    public class OpportunityListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Name { get; set; }
        public DateTime ModifiedOn { get; set; }
        public OpportunityStage Stage { get; set; }
    }

    /// <summary>
    /// The subclasses only fix T, giving each row type a named set type.
    /// </summary>
    public class OpportunityListViewSet : ListViewSet<OpportunityListView> { }

    public class PhoneListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        /// <summary>
        /// Direction starts as Unknown, the enum's zero value, if never set.
        /// </summary>
        public ItemDirection Direction { get; set; }
        public string CallerName { get; set; }
        public string CallerNumber { get; set; }
        public string CalleeName { get; set; }
        public string CalleeNumber { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Separate flags, so a call row can report both a recording and a voicemail.
        /// </summary>
        public bool HasRecording { get; set; }
        public bool HasVoicemail { get; set; }
    }

    public class PhoneListViewSet : ListViewSet<PhoneListView> { }

    public class TaskListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Subject { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class TaskListViewSet : ListViewSet<TaskListView> { }

    public class NoteListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Subject { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class NoteListViewSet : ListViewSet<NoteListView> { }

    public class WaybillListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        /// <summary>
        /// A long number here, unlike the string numbers of invoices.
        /// </summary>
        public long WaybillNumber { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class WaybillListViewSet : ListViewSet<WaybillListView> { }

    public class TicketListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Subject { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class TicketListViewSet : ListViewSet<TicketListView> { }

    public class InvoiceBaseListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        /// <summary>
        /// Defaults to Invoice, the first member, unless set to CreditNote.
        /// </summary>
        public InvoiceType Type { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class InvoiceBaseListViewSet : ListViewSet<InvoiceBaseListView> { }

    public class SMSMainListView
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }
        /// <summary>
        /// Separate from ModifiedOn, so the last message time and the last change of the row are
        /// tracked apart.
        /// </summary>
        public DateTime LastMessageTime { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class SMSMainListViewSet : ListViewSet<SMSMainListView> { }
}

/*
 * Declares small data records for items tied to entities: calendar entries, e-mails, notes, tasks
 * and opportunities. It also declares a phone number, a contact-to-company link with a date range,
 * and a licence feature enum. None of these types has methods. The enum-typed Direction properties
 * start as ItemDirection.Unknown, the enum's zero value.
 */
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Calendar
{
    public class Calendar
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Subject { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class CalendarLong
    {
        public Calendar Calendar { get; set; }
        /// <summary>
        /// Declared as object, so any value can be stored here and a reader must cast it.
        /// </summary>
        public object TempLoc { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Email
{
    public class Email
    {
        public Guid Id { get; set; }
        public Guid OwnerId { get; set; }
        public string Subject { get; set; }
        public string MessageId { get; set; }
        public DateTime SentOn { get; set; }
        public PELDEBEX.ServerCluster.Object.ItemDirection Direction { get; set; }
    }

    public class ItemNew
    {
        public PELDEBEX.ServerCluster.Object.ItemDirection Direction { get; set; }
    }

    public class EmailLong
    {
        public Email Email { get; set; }
        /// <summary>
        /// Settable, so it may be null as well as empty.
        /// </summary>
        public IList<ItemNew> ItemNews { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Note
{
    public class Note
    {
        public Guid Id { get; set; }
        public Guid CommentId { get; set; }
        public Guid CheckoutUserId { get; set; }
        public string Subject { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
    }

    public class NoteLong
    {
        public Note Note { get; set; }
        public object TempLoc { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Task
{
    public class Task
    {
        public string Subject { get; set; }
        public DateTime Timestamp { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Opportunity
{
    public class Opportunity
    {
        public string Name { get; set; }
        public DateTime Timestamp { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Property
{
    public class PhoneNumber
    {
        public string Label { get; set; }
        public string CountryCode { get; set; }
        public string AreaCode { get; set; }
        public string LocalNumber { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// These flags default to false when not set.
        /// </summary>
        public bool IsSupportSMS { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Module
{
    public class ContactToCompanyDateRange
    {
        public Guid ContactId { get; set; }
        public Guid CompanyId { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactLastName { get; set; }
        /// <summary>
        /// Both ends are nullable, so a range can lack a start, an end or both.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Comment { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.License
{
    /// <summary>
    /// SMS is the enum's only member and so also its default value.
    /// </summary>
    public enum ClientFeatureType { SMS }
}

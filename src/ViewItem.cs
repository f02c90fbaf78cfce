/*
 * Holds an item's id, type, subject and date. The setters are private, so values are fixed by the
 * constructor, and ViewContent.Items sorts on Date.
 */
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity
{
    public class ViewItem
    {
        public ItemType ItemType { get; private set; }
        public string Subject { get; private set; }
        public DateTime Date { get; private set; }
        public Guid Id { get; private set; }

        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date)
        {
            Id = id;
            ItemType = itemType;
            Subject = subject;
            Date = date;
        }
    }
}

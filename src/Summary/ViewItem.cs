/*
 * An immutable summary entry: id, type, subject, date, owner, and optional direction and flags.
 * All fields are readonly and are set once by the private constructor, to which the five public
 * overloads forward, filling omitted values with ItemDirection.Unknown and false. The overloads
 * fall into two groups. Those taking a direction leave IsSales and IsEstimate false. Those taking
 * sales flags leave the direction Unknown and the recording flags false. So no public constructor
 * sets both groups.
 */
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ViewItem
    {
        private readonly ItemType       _itemType;
        private readonly ItemDirection  _itemDirection;
        private readonly bool           _isSales;
        private readonly string         _subject;
        private readonly Guid           _id;
        private readonly Guid           _ownerId;
        private readonly DateTime       _date;
        private readonly bool           _isEstimate;
        private readonly bool           _hasRecording;
        private readonly bool           _hasVoicemail;

        public ItemType      ItemType      => _itemType;
        public ItemDirection ItemDirection => _itemDirection;
        public bool          IsSales       => _isSales;
        public string        Subject       => _subject;
        public Guid          OwnerId       => _ownerId;
        public DateTime      Date          => _date;
        public Guid          Id            => _id;
        public bool          IsEstimate    => _isEstimate;
        public bool          HasRecording  => _hasRecording;
        public bool          HasVoicemail  => _hasVoicemail;

        /// <summary>
        /// Flags are passed in the order isSales, isEstimate, hasRecording, hasVoicemail, so
        /// forwarding calls must match that order exactly.
        /// </summary>
        private ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId, ItemDirection itemDirection, bool isSales, bool isEstimate, bool hasRecording, bool hasVoicemail)
        {
            this._id = id;
            this._itemType = itemType;
            this._subject = subject;
            this._date = date;
            this._itemDirection = itemDirection;
            this._isSales = isSales;
            this._isEstimate = isEstimate;
            this._hasRecording = hasRecording;
            this._hasVoicemail = hasVoicemail;
            this._ownerId = ownerId;
        }

        /// <summary>
        /// For example, new ViewItem(id, type, "x", date, owner) gives direction Unknown and all
        /// four flags false.
        /// </summary>
        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId)
            : this(id, itemType, subject, date, ownerId, ItemDirection.Unknown, false, false, false, false) { }

        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId, ItemDirection itemDirection)
            : this(id, itemType, subject, date, ownerId, itemDirection, false, false, false, false) { }

        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId, ItemDirection itemDirection, bool hasRecording, bool hasVoicemail)
            : this(id, itemType, subject, date, ownerId, itemDirection, false, false, hasRecording, hasVoicemail) { }

        /// <summary>
        /// Argument types pick the overload: an ItemDirection after ownerId selects the direction
        /// overload above, while a bool selects this one.
        /// </summary>
        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId, bool isSales)
            : this(id, itemType, subject, date, ownerId, ItemDirection.Unknown, isSales, false, false, false) { }

        /// <summary>
        /// Two bools after ownerId select this overload (sales, estimate). A direction followed by
        /// two bools selects the recording and voicemail overload.
        /// </summary>
        public ViewItem(Guid id, ItemType itemType, string subject, DateTime date, Guid ownerId, bool isSales, bool isEstimate)
            : this(id, itemType, subject, date, ownerId, ItemDirection.Unknown, isSales, isEstimate, false, false) { }
    }
}

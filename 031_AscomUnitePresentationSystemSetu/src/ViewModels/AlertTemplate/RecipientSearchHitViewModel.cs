/*
 * Search results for alert recipients, either messaging groups or users. Each result is identified
 * by a call id. Both subclasses fill a missing call id from the numeric id, so equality and
 * hashing, which use only CallId, still work.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public abstract class RecipientSearchHitViewModel : IEquatable<RecipientSearchHitViewModel>
    {

        public RecipientSearchHitViewModel(int id, string callId)
        {
            Id = id;
            CallId = callId;
        }

        public int Id { get; private set; }
        public string CallId { get; protected set; }

        public abstract string DisplayText { get; }

        /// <summary>
        /// Only CallId is compared; Id and the concrete type are ignored. A user and a group with
        /// the same call id are therefore equal.
        /// </summary>
        public bool Equals(RecipientSearchHitViewModel other)
        {
            return CallId == other.CallId;
        }

        public override bool Equals(object obj)
        {
            var r = obj as RecipientSearchHitViewModel;
            return r is object && Equals(r);
        }

        /// <summary>
        /// Consistent with Equals: results with the same CallId share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return CallId.GetHashCode();
        }

    }

    public class RecipientSearchHitGroupViewModel : RecipientSearchHitViewModel
    {
        public RecipientSearchHitGroupViewModel(int id, string callId, string name, MessagingGroupSendKindModel sendKind) : base(id, callId)
        {
            Name = name;
            SendKind = sendKind;
            // The check reads CallId after the base constructor has stored it, so a null or empty
            // value passed in is replaced by a virtual group call id built from id.
            if (string.IsNullOrEmpty(CallId))
            {
                CallId = id.ToVirtualGroupCallId();
            }
        }

        public string Name { get; private set; }
        public MessagingGroupSendKindModel SendKind { get; private set; }
        public override string DisplayText => Name;
    }

    public class RecipientSearchHitUserViewModel : RecipientSearchHitViewModel
    {
        public RecipientSearchHitUserViewModel(int id, string callId, string firstName, string lastName, string title) : base(id, callId)
        {
            FirstName = firstName;
            LastName = lastName;
            Title = title;
            if (string.IsNullOrEmpty(CallId))
            {
                // Same fallback as the group: an empty call id is replaced by a virtual call id
                // derived from id.
                CallId = id.ToVirtualCallId();
            }
        }

        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Title { get; private set; }
        public string UnitName { get; private set; }
        /// <summary>
        /// String concatenation turns a null name into an empty string, so a missing last name
        /// yields the first name followed by a space.
        /// </summary>
        public override string DisplayText => FirstName + " " + LastName;
    }
}

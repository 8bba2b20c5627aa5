using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace Ascom.Unite.Presentation.Facades.Models
{
	/// <summary>
	/// Model representing Event Kind.
	/// </summary>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class EventKindModel : TimestampModel
	{
		/// <summary>
		/// Backing fields. Every setter raises a change notification even when the value is
		/// unchanged, so bound screens refresh on each assignment.
		/// </summary>
		private Guid id;
		private string name;
		private string description;
		private string eventCategory;
		private EventKindAssignmentRuleEnumModel assignmentRule;
		private Guid iconRef;

		/// <summary>
		/// Gets or sets the unique identifier of this instance.
		/// </summary>
		public Guid Id
		{
			get => id;
			set
			{
				id = value;
				this.OnPropertyChanged(() => this.Id);
			}
		}

		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		public string Name
		{
			get => this.name;
			set
            {
				this.name = value;
				this.OnPropertyChanged(() => this.Name);
            }
		}

		/// <summary>
		/// Gets or sets the Description.
		/// </summary>
		public string Description
        {
			get => this.description;
			set
            {
				this.description = value;
				this.OnPropertyChanged(() => this.Description);
            }
		}

		/// <summary>
		/// Gets or sets the Event Category Name.
		/// </summary>
		public string EventCategory
		{
			get => this.eventCategory;
			set
			{
				this.eventCategory = value;
				this.OnPropertyChanged(() => this.EventCategory);
			}
		}

		/// <summary>
		/// Gets or sets the assignment rule model.
		/// </summary>
		public EventKindAssignmentRuleEnumModel AssignmentRule
		{
			get => this.assignmentRule;
			set
            {
				this.assignmentRule = value;
				this.OnPropertyChanged(() => this.AssignmentRule);
            }
		}

		/// <summary>
		/// Gets or sets the appropriate icon resource key to represent this event kind.
		/// </summary>
		public Guid IconRef
        {
			get => this.iconRef;
			set
            {
				this.iconRef = value;
				this.OnPropertyChanged(() => this.IconRef);
            }
        }

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			// Equality and the hash code use only Id. Two instances with different names or rules
			// still compare equal when their Ids match, which lets a selected kind be matched
			// against a freshly loaded list.
			if (obj is not EventKindModel eventKind)
			{
				return false;
			}

			return Id == eventKind.Id;
		}
		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// This must stay consistent with Equals. Changing Id while the instance is stored in a
			// hash-based collection makes it impossible to find there again.
			return Id.GetHashCode();
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			// The invariant culture keeps the display text independent of the user's locale. A
			// null Name formats as an empty string instead of throwing.
			return string.Format(CultureInfo.InvariantCulture, "{0}", this.Name);
		}
	}
}

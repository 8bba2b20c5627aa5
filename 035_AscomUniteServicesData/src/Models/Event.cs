using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     A model class for Event.
	/// </summary>
	[Schema("StaffAllocation")]
	public class Event : IAuditedEntity
	{
		/// <summary>
		/// All collections start empty rather than null, so callers can add items without checking.
		/// </summary>
		private readonly ICollection<Location> locations = new HashSet<Location>();
		private readonly ICollection<EventAssignment> eventAssignments = new HashSet<EventAssignment>();
		private readonly ICollection<CatchNetProcedure> catchNetProcedures = new HashSet<CatchNetProcedure>();

		#region Public Properties

		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		public string Name { get; set; }


		/// <summary>
		/// Identifier of the event within its module; this class does not make it unique.
		/// </summary>
		public int ModuleEventId { get; set; }


		public string Description { get; set; }


		/// <summary>
		/// Flag value: several levels may be combined bitwise in one int.
		/// </summary>
		public int AssignableLevels { get; set; } //flagenum


		/// <summary>
		/// Controls whether the event is shown in the Work Place view.
		/// </summary>
		public bool ShowInView { get; set; } //Show in Work Place


		public bool Dispatchable { get; set; }

		/// <summary>
		///     <para>
		///         The OperatorMode field is used by the Eir Autoplotter to compile a design and show the design in the Location Browser website.
		///     </para>
		///     <para>
		///         The service in the Eir Autoplotter matches on Event Kind. If a matching Event Kind is found, and the new Operator Mode field is true localization will be displayed,
		///         a design will be compiled in the Eir Autoplotter.
		///     </para>
		///     <para>
		///         If the Operator Mode is set to false, the design compilation and localization will not be performed.
		///     </para>
		///     <para>
		///         Default is set to false so that a new Event Kind with unknown intention does not trigger the Autoplotter.
		///     </para>
		/// </summary>
		public bool OperatorMode { get; set; }


		/// <summary>
		/// Stored per event; the escalation run itself is handled elsewhere.
		/// </summary>
		public bool RunMessagingEscalation { get; set; }


		public bool ExternalClear { get; set; }


		public bool ShowInMapping { get; set; }


		public bool AllowMapping { get; set; }


		public virtual EventKind Kind { get; set; }


		public string LogCategory { get; set; }


		/// <summary>
		/// Non-nullable Guid; no icon is stored as Guid.Empty.
		/// </summary>
		public Guid IconRef { get; set; }


		public virtual Integration Integration { get; set; }


		public virtual ICollection<Location> Locations => locations;


		public virtual ICollection<EventAssignment> EventAssignments => eventAssignments;


		/// <summary>
		/// Unlike the other collections this one has a setter and no initialiser, so it is null on
		/// a new instance until assigned or loaded.
		/// </summary>
		public virtual ICollection<StaticEventElementValue> StaticEventElementValues { get; set; }


		/// <summary>
		/// Nullable; null means the event has no template.
		/// </summary>
		public virtual Guid? TemplateId { get; set; }


		public string UniteId { get; set; }


		/// <summary>
		///     List of models making up the CatchNet document
		/// </summary>
		public virtual ICollection<CatchNetProcedure> CatchNetProcedures => catchNetProcedures;

		#endregion

		public string EventCode { get; set; }

		public string Origin { get; set; }
	}
}

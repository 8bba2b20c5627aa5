/*
 * Stores a shift pattern in the StaffAllocation schema: a start time plus one flag per weekday,
 * tied to an assignment area.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	[Schema("StaffAllocation")]
	public class WorkShiftTemplateItem : IAuditedEntity
	{
		public WorkShiftTemplateItem()
		{
		}


		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }


		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		public virtual string Name { get; set; }


		public virtual string Group { get; set; }


		/// <summary>
		/// A TimeSpan holds a time without a date, unlike the DateTime in WorkShift.Start.
		/// </summary>
		[Required]
		public TimeSpan Start { get; set; }


		/// <summary>
		/// Required on a bool adds no check, since false is still a value.
		/// </summary>
		[Required]
		public bool Monday { get; set; }


		[Required]
		public bool Tuesday { get; set; }


		[Required]
		public bool Wednesday { get; set; }


		[Required]
		public bool Thursday { get; set; }


		[Required]
		public bool Friday { get; set; }


		[Required]
		public bool Saturday { get; set; }


		[Required]
		public bool Sunday { get; set; }

		public virtual AssignmentArea AssignmentArea
		{
			get;
			set;
		}
	}
}

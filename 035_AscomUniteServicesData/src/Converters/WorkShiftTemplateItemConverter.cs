/*
 * Moves work shift template items between the model and WorkShiftTemplateItemDataContract:
 * Populate overwrites an existing model, and the two Convert overloads build a new object in
 * either direction. The assignment area crosses only as an id, flattened to AssignmentAreaId one
 * way and rebuilt as a stub AssignmentArea the other way. A null argument throws
 * ArgumentNullException.
 */
using Ascom.Unite.Services.Data.Models;
using System;
using DataContracts = Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
	internal static class WorkShiftTemplateItemConverter
	{
		public static void Populate(this WorkShiftTemplateItem target, DataContracts.WorkShiftTemplateItemDataContract source)
		{
			// Source is checked before target, so when both are null the exception names source.
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// Id is overwritten from the contract, while Timestamp and AssignmentArea stay
			// untouched, so a changed AssignmentAreaId has no effect through this method.
			target.Id = source.Id;
			target.Name = source.Name;
			target.Group = source.Group;
			target.Start = source.Start;
			target.Monday = source.Monday;
			target.Tuesday = source.Tuesday;
			target.Wednesday = source.Wednesday;
			target.Thursday = source.Thursday;
			target.Friday = source.Friday;
			target.Saturday = source.Saturday;
			target.Sunday = source.Sunday;
		}

		public static WorkShiftTemplateItem Convert(this DataContracts.WorkShiftTemplateItemDataContract source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// The stub is created even when AssignmentAreaId is 0, so the result never has a null
			// AssignmentArea.
			return new WorkShiftTemplateItem
			{
				Id = source.Id,
				Timestamp = source.Timestamp,
				Name = source.Name,
				Group = source.Group,
				Start = source.Start,
				Monday = source.Monday,
				Tuesday = source.Tuesday,
				Wednesday = source.Wednesday,
				Thursday = source.Thursday,
				Friday = source.Friday,
				Saturday = source.Saturday,
				Sunday = source.Sunday,
				AssignmentArea = new AssignmentArea { Id = source.AssignmentAreaId }
			};
		}

		public static DataContracts.WorkShiftTemplateItemDataContract Convert(this WorkShiftTemplateItem workShiftTemplateItem)
		{
			if (workShiftTemplateItem == null)
			{
				throw new ArgumentNullException(nameof(workShiftTemplateItem));
			}

			// A model without an AssignmentArea yields AssignmentAreaId 0, and converting that
			// contract back gives an AssignmentArea with Id 0, not null.
			return new DataContracts.WorkShiftTemplateItemDataContract
			{
				Id = workShiftTemplateItem.Id,
				Timestamp = workShiftTemplateItem.Timestamp,
				Name = workShiftTemplateItem.Name,
				Group = workShiftTemplateItem.Group,
				Start = workShiftTemplateItem.Start,
				Monday = workShiftTemplateItem.Monday,
				Tuesday = workShiftTemplateItem.Tuesday,
				Wednesday = workShiftTemplateItem.Wednesday,
				Thursday = workShiftTemplateItem.Thursday,
				Friday = workShiftTemplateItem.Friday,
				Saturday = workShiftTemplateItem.Saturday,
				Sunday = workShiftTemplateItem.Sunday,
				AssignmentAreaId = workShiftTemplateItem.AssignmentArea != null
					? workShiftTemplateItem.AssignmentArea.Id
					: 0
			};
		}
	}
}

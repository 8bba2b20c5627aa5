/*
 * Builds the unit's export header and adds a time-of-export line. The line holds the localized
 * label, then the current local date and time in the current culture's short "g" pattern, then the
 * base header's Name.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export;
using System;
using System.Globalization;
using System.Resources;
using System.Security.Claims;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Excel
{
	public class ExcelHeader : ExportHeader
	{
		public string TimeOfExport { get; private set; }
		public ExcelHeader(UnitGuiModel unitGuiModel, ResourceManager resourceManager, ClaimsIdentity claimsIdentity)
			: base(unitGuiModel, resourceManager, claimsIdentity)
		{
			var dateOfExport = resourceManager.GetString("ExcelExport_PageHeader_TimeOfExport");
			TimeOfExport = string.Format(CultureInfo.CurrentCulture, "{0} {1:g} - {2}", dateOfExport, DateTime.Now, Name);
		}
	}
}

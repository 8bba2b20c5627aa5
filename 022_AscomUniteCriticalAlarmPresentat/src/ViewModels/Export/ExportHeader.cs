/*
 * Builds the header texts for an export once, when the object is constructed. The constructor
 * stores the unit model, the resource manager and the claims identity, then Init fills the four
 * properties, which can't be changed from outside afterwards. The user name comes from the
 * given-name and surname claims. The date and the shift text come from the unit's current work
 * shift and are formatted with the current culture. Subclasses reuse the protected fields.
 */
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Security.Claims;
using Ascom.Unite.CriticalAlarm.Presentation.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export
{
    /// <summary>
    ///     This class contains the header data of an export: the unit name, the date, the
    ///     work shift and the name of the current user.
    /// </summary>
    public class ExportHeader
    {
        protected readonly ResourceManager resourceManager;
        protected readonly UnitGuiModel unitGuiModel;
        protected readonly ClaimsIdentity claimsIdentity;

        public ExportHeader(UnitGuiModel unitGuiModel, ResourceManager resourceManager, ClaimsIdentity claimsIdentity)
        {
            this.resourceManager = resourceManager;
            this.unitGuiModel = unitGuiModel;
            this.claimsIdentity = claimsIdentity;
            // Init has to run after the three fields are assigned, because it reads all of them.
            Init();
        }

        public string UnitName { get; private set; }

        public string Date { get; private set; }

        public string Workshift { get; private set; }

        public string Name { get; private set; }

        private void Init()
        {
            var claims = claimsIdentity.Claims;
            var firstName = claims.FirstOrDefault(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname")?.Value;
            var lastName = claims.FirstOrDefault(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname")?.Value;
            // With no given-name claim, Name is just the surname, or null if that is missing too.
            // With a given name but no surname, it is the given name plus a trailing space.
            Name = firstName == null ? lastName : firstName + " " + lastName;

            UnitName = unitGuiModel.UnitName;
            // A dynamic shift shows its date and time range. For example, a shift named Day that
            // starts at 07:00 and is 8 hours long gives "Day 07:00 - 15:00", written in the
            // culture's short time pattern.
            if (unitGuiModel.CurrentWorkShift.IsDynamic)
            {
                Date = unitGuiModel.CurrentWorkShift.Start.Date.ToString("D", CultureInfo.CurrentCulture);
                Workshift = string.Format(CultureInfo.CurrentCulture, "{0} {1:t} - {2:t}", unitGuiModel.CurrentWorkShift.Name, unitGuiModel.CurrentWorkShift.Start, unitGuiModel.CurrentWorkShift.Start.Add(unitGuiModel.CurrentWorkShift.Length));
            }
            else
            {
                // Date stays null here, and header renderers use that to leave the date line out.
                Date = null;
                Workshift = string.Format(CultureInfo.CurrentCulture, "{0}", unitGuiModel.CurrentWorkShift.Name);
            }

            // The localized suffix is appended only when the shift is active and unchanged, after
            // either branch has set the text.
            if (unitGuiModel.CurrentWorkShift.IsActive && !unitGuiModel.CurrentWorkShift.IsChanged)
            {
                Workshift = Workshift + " - " + resourceManager.GetString("ActivateWorkshiftUserControlText");
            }
        }
    }
}

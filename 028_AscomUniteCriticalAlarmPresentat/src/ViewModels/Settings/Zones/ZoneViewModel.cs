/*
 * Holds one zone's editable name and color on top of its ZoneModel and validates the name against
 * the other zones in a shared collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneViewModel : ValidationObject, IZoneViewModel
    {
        private string name;
        private ZoneColorViewModel color;
        private IEnumerable<IZoneViewModel> zoneViewModels;

        /// <summary>
        /// Fields are set directly, so no validation runs until Name is assigned or Validate is
        /// called.
        /// </summary>
        public ZoneViewModel(ZoneModel zoneModel, IEnumerable<IZoneViewModel> zoneViewModels)
        {
            ZoneModel = zoneModel;
            this.zoneViewModels = zoneViewModels;
            name = zoneModel.Name;
            color = ZoneColorViewModel.GetExisting(zoneModel.Color);
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;

                Validate();
                OnPropertyChanged(() => Name);
            }
        }

        public ZoneColorViewModel Color
        {
            get
            {
                return color;
            }

            set
            {
                color = value;
                OnPropertyChanged(() => Color);
            }
        }

        public ZoneModel ZoneModel { get; }

        /// <summary>
        /// Both checks run on every call; the method returns true only when neither
        /// ValidateCondition call returned true.
        /// </summary>
        public virtual bool Validate()
        {
            bool validated = ValidateCondition(HasName, () => Name, "The Zone must have a name");
            validated = ValidateCondition(
                            NotSameNameAsOtherItem,
                            () => Name,
                            "Zone name must be unique within the Assignment Area") |
                        validated;

            return !validated;
        }

        /// <summary>
        /// Returns true when Name is null or empty, the case that gets the must-have-a-name error.
        /// </summary>
        private bool HasName()
        {
            return string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Upper-cases both names in the current UI culture and skips this instance by reference,
        /// so "North" and "north" clash. Only the zone whose name is being set gets its errors
        /// updated.
        /// </summary>
        private bool NotSameNameAsOtherItem()
        {
            string uppercaseName = (Name ?? string.Empty).ToUpper(System.Globalization.CultureInfo.CurrentUICulture);
            return zoneViewModels.Any(
                item => !ReferenceEquals(item, this) &&
                        string.CompareOrdinal(uppercaseName, (item.Name ?? string.Empty).ToUpper(System.Globalization.CultureInfo.CurrentUICulture)) == 0);
        }
    }
}

/*
 * Drives the zone editor for one assignment area. It holds an ordered list of zones and a grid
 * that connects each location to a zone. Zones starts with a single "No Zone" entry, followed by
 * one ZoneViewModel per ZoneModel in SortOrder. Assigning ZoneModels or Locations rebuilds the
 * list, the grid and the handler's connections. Changes happen only in edit mode, and every
 * command is re-queried whenever IsEditable flips. Save turns the entries after the first into
 * fresh ZoneModels for the parent shell, a failed save reopens edit mode, and Cancel rebuilds from
 * the last assigned models.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneSettingsViewModel : BindableBase
    {
        /// <summary>
        /// The single "No Zone" entry; it is put back at index 0 of Zones on every rebuild and is
        /// shared with the connection handler.
        /// </summary>
        private readonly NoZoneViewModel noZoneViewModel;
        private readonly ResourceManager resourceManager;
        private ICollection<ZoneModel> zoneModels;
        private bool isEditable;
        private List<LocationModel> locations;
        private WorkShiftSettingsShellViewModel parent;

        public ZoneSettingsViewModel(
            WorkShiftSettingsShellViewModel parent,
            ResourceManager resourceManager,
            int assignmentAreaId,
            ICollection<ZoneModel> zoneModels)
        {
            noZoneViewModel = new NoZoneViewModel();
            Zones = new ObservableCollection<IZoneViewModel>();
            ZoneLocationConnectionHandler = new ZoneLocationConnectionHandler(noZoneViewModel);

            this.parent = parent;
            this.resourceManager = resourceManager;
            AssignmentAreaId = assignmentAreaId;

            // Edit and Save are both blocked while the parent's EditEventEscalations is set.
            EditCommand = new DelegateCommand(
                () =>
                {
                    IsEditable = true;
                },
                () => !IsEditable && !parent.EditEventEscalations);

            SaveCommand = new DelegateCommand(
                SaveChanges,
                () => IsEditable && !parent.EditEventEscalations && !HasValidationErrors);
            CancelCommand = new DelegateCommand(DiscardChanges, () => IsEditable);

            NewZoneCommand = new DelegateCommand(CreateNewZone, () => IsEditable);
            DeleteZoneCommand =
                new DelegateCommand<ZoneViewModel>(DeleteZone, _ => IsEditable);

            MoveZoneLeftCommand = new DelegateCommand<ZoneViewModel>(MoveZoneLeft, CanMoveZoneLeft);
            MoveZoneRightCommand = new DelegateCommand<ZoneViewModel>(MoveZoneRight, CanMoveZoneRight);

            // Assigned last because the setter sets IsEditable, which re-queries every command,
            // and calls the connection handler, so both must already exist; Locations is still
            // null at this point.
            ZoneModels = zoneModels;
        }

        public ObservableCollection<IZoneViewModel> Zones { get; }

        public ICollection<ZoneModel> ZoneModels
        {
            get
            {
                return zoneModels;
            }

            set
            {
                // Models arriving during an edit show an information dialog and end edit mode, and
                // the rebuild below drops the unsaved edits.
                if (IsEditable)
                {
                    CommonDialogHelpers.ShowInformationDialog(
                        resourceManager,
                        "Settings_Zones_Modified_Header",
                        "Settings_Zones_Modified_Message",
                        ModalDialogIconType.Info);
                }

                IsEditable = false;

                zoneModels = value;

                CreateZoneViewModels();
                ZoneLocationConnectionHandler.SetLocationConnections(Zones, Locations);
            }
        }

        public int AssignmentAreaId
        {
            get;
            set;
        }

        public List<LocationModel> Locations
        {
            get
            {
                return locations;
            }

            set
            {
                // The first assignment connects the handler to the zones; later assignments only
                // pass the new list to UpdateLocations.
                if (locations == null)
                {
                    ZoneLocationConnectionHandler.SetLocationConnections(Zones, value);
                }
                else
                {
                    ZoneLocationConnectionHandler.UpdateLocations(value);
                }

                locations = value;
                CreateLocationConnections();

                OnPropertyChanged(() => Locations);
            }
        }

        public bool IsEditable
        {
            get
            {
                return isEditable;
            }

            set
            {
                isEditable = value;
                OnPropertyChanged(() => IsEditable);

                // Every command's predicate reads IsEditable, so all seven are re-queried on each
                // change.
                EditCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();

                NewZoneCommand.RaiseCanExecuteChanged();
                DeleteZoneCommand.RaiseCanExecuteChanged();
                MoveZoneLeftCommand.RaiseCanExecuteChanged();
                MoveZoneRightCommand.RaiseCanExecuteChanged();
            }
        }

        public ZoneLocationConnectionHandler ZoneLocationConnectionHandler { get; }

        /// <summary>
        /// One row per location of Locations with its connection to each zone, "No Zone" first;
        /// assigning one places the location in that zone.
        /// </summary>
        public ObservableCollection<List<ZoneLocationConnectionViewModel>> LocationConnections { get; } = new ObservableCollection<List<ZoneLocationConnectionViewModel>>();

        public DelegateCommand EditCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand NewZoneCommand { get; }

        public DelegateCommand<ZoneViewModel> DeleteZoneCommand { get; }

        public DelegateCommand<ZoneViewModel> MoveZoneLeftCommand { get; }

        public DelegateCommand<ZoneViewModel> MoveZoneRightCommand { get; }

        private bool HasValidationErrors => Zones.Any(z => z.HasErrors);

        /// <summary>
        /// Returns baseName when no existing name matches it, "baseName 2" when names match but
        /// none carries a number, and otherwise one above the highest number found. With "Red
        /// Zone": no match gives "Red Zone", ["Red Zone"] gives "Red Zone 2", and ["Red Zone", "Red
        /// Zone 3"] gives "Red Zone 4".
        /// </summary>
        private static string GetNewZoneName(IEnumerable<string> existingNames, string baseName)
        {
            var regex = new System.Text.RegularExpressions.Regex(baseName + @"\s*(\d+)*");
            var matches = existingNames.Select(n => regex.Match(n)).Where(match => match.Success);

            if (!matches.Any())
            {
                return baseName;
            }

            var extensionNumbers = matches.Where(m => m.Groups[1].Success).Select(m => int.Parse(m.Groups[1].Value));

            if (!extensionNumbers.Any())
            {
                return $"{baseName} 2";
            }

            return $"{baseName} {extensionNumbers.Max() + 1}";
        }

        private void SaveChanges()
        {
            var zones = new List<ZoneModel>();

            // Starts at 1 to skip No Zone, so SortOrder is the position among real zones: in [No
            // Zone, A, B], A gets 0 and B gets 1.
            for (int i = 1; i < Zones.Count; ++i)
            {
                var zone = new ZoneModel();
                var modifiedZone = Zones[i];

                zone.Id = modifiedZone.ZoneModel.Id;
                zone.AssignmentAreaId = modifiedZone.ZoneModel.AssignmentAreaId;
                zone.Color = (int)modifiedZone.Color.ZoneColorEnum;
                zone.Name = modifiedZone.Name;
                zone.SortOrder = i - 1;
                zone.ZoneLocations = ZoneLocationConnectionHandler.GetLocations(modifiedZone);

                zones.Add(zone);
            }

            // Edit mode ends before the parent saves. OnSaveFail re-enters it, and since Zones is
            // not rebuilt, the unsaved edits are still there.
            IsEditable = false;
            parent.SaveZones(zones, OnSaveFail);
        }

        private void OnSaveFail()
        {
            CommonDialogHelpers.ShowInformationDialog(
                resourceManager,
                "Settings_Zones_Save_Error_Title",
                "Settings_Zones_Save_Error_Stmt",
                ModalDialogIconType.Error);

            IsEditable = true;
        }

        private void DiscardChanges()
        {
            CommonDialogHelpers.ShowConfirmationDialog(
                resourceManager,
                "Settings_Zones_Discard_Header",
                "Settings_Zones_Discard_Statement",
                "Settings_Zones_Discard_Question",
                proceed =>
                {
                    // Only an explicit confirmation discards; a null or false result leaves the
                    // edits and edit mode unchanged.
                    if (proceed.HasValue && proceed.Value)
                    {
                        ReloadViewModels();
                        IsEditable = false;
                    }
                },
                Ascom.Unite.Presentation.ViewModels.ConfirmationViewModel.DefaultButton.Continue);
        }

        /// <summary>
        /// Rebuilds from the zoneModels last assigned, not from the current view models.
        /// </summary>
        private void ReloadViewModels()
        {
            CreateZoneViewModels();
            ZoneLocationConnectionHandler.SetLocationConnections(Zones, Locations);
        }

        private void CreateNewZone()
        {
            // Picks the color used by the fewest zones. GroupJoin yields every color of AllColors
            // in order, and OrderBy is stable, so ties go to the earliest color; entries with a
            // null Color are not counted. For example, if the first color is used once and the
            // second not at all, the second is chosen.
            var firstColor = ZoneColorViewModel.AllColors
                                 .GroupJoin(
                                     Zones.Where(z => z.Color != null),
                                     color => color.ZoneColorEnum,
                                     z => z.Color.ZoneColorEnum,
                                     (color, zones) => new { color, zones })
                                 .OrderBy(x => x.zones.Count())
                                 .First()
                                 .color;
            var newZoneName = $"{firstColor.Name} Zone";
            var zoneModel = new ZoneModel
            {
                Color = (int)firstColor.ZoneColorEnum,
                Name = GetNewZoneName(Zones.Select(z => z.Name), newZoneName),
                AssignmentAreaId = AssignmentAreaId
            };
            // The new zone checks uniqueness against the live Zones collection but is not
            // validated on creation.
            var zoneViewModel = new ZoneViewModel(zoneModel, Zones);

            // Lets Save re-check errors whenever this zone's validation changes; DeleteZone and
            // CreateZoneViewModels detach the handler again.
            zoneViewModel.ErrorsChanged += OnErrorsChanged;
            Zones.Add(zoneViewModel);
            CreateLocationConnections();
        }

        private void DeleteZone(ZoneViewModel zone)
        {
            // Save is re-queried explicitly because removing a zone with errors can clear
            // HasValidationErrors, and the grid is rebuilt without that zone's cells.
            zone.ErrorsChanged -= OnErrorsChanged;
            ZoneLocationConnectionHandler.UnSetForZone(zone);
            Zones.Remove(zone);
            SaveCommand.RaiseCanExecuteChanged();
            CreateLocationConnections();
        }

        private bool CanMoveZoneLeft(ZoneViewModel zone)
        {
            // Index 0 is No Zone, so the zone at index 1 cannot move left: in [No Zone, A, B],
            // only B can.
            return isEditable && zone != null && Zones.IndexOf(zone) > 1;
        }

        private bool CanMoveZoneRight(ZoneViewModel zone)
        {
            return isEditable && zone != null && Zones.IndexOf(zone) < Zones.Count - 1;
        }

        private void MoveZoneLeft(ZoneViewModel zone)
        {
            Zones.MoveToIndex(zone, Zones.IndexOf(zone) - 1);
        }

        private void MoveZoneRight(ZoneViewModel zone)
        {
            Zones.MoveToIndex(zone, Zones.IndexOf(zone) + 1);
        }

        private void CreateZoneViewModels()
        {
            if (Zones != null)
            {
                // Handlers are detached before clearing, so discarded zones stop re-querying Save.
                foreach (var zone in Zones)
                {
                    zone.ErrorsChanged -= OnErrorsChanged;
                }
            }

            Zones.Clear();
            Zones.Add(noZoneViewModel);

            foreach (var zoneModel in zoneModels.OrderBy(zm => zm.SortOrder))
            {
                var zvm = new ZoneViewModel(zoneModel, Zones);

                zvm.ErrorsChanged += OnErrorsChanged;
                Zones.Add(zvm);
            }

            Zones.CollectionChanged += OnZonesCollectionChanged;
            CreateLocationConnections();
        }

        private void CreateLocationConnections()
        {
            LocationConnections.Clear();
            // A null Locations leaves the grid empty. The grid is rebuilt from scratch, so cells
            // are recreated on each add, delete or rebuild of the zone list, but not on moves.
            foreach (var location in locations ?? new List<LocationModel>())
            {
                LocationConnections.Add(Zones.Select(zone => new ZoneLocationConnectionViewModel(zone, location, ZoneLocationConnectionHandler)).ToList());
            }
        }

        private void OnZonesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to Zones can change which positions may move, so both move commands are
            // re-queried.
            MoveZoneLeftCommand.RaiseCanExecuteChanged();
            MoveZoneRightCommand.RaiseCanExecuteChanged();
        }

        private void OnErrorsChanged(
            object sender,
            System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            SaveCommand.RaiseCanExecuteChanged();
        }
    }
}

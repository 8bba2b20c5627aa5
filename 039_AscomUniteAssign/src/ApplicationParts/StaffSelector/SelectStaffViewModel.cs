/*
 * View model for a staff picker. It holds the entries offered, the chosen one, a header text and
 * whether OK may be shown. A caller fills it through PrepareView, which appends entries and can
 * replace the header and preselect a user by id. Each assignment to SelectedStaff recomputes
 * ShowOk. Initialize and Unload only defer to the base class, and in the designer the constructor
 * loads sample entries so the layout can be previewed.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ascom.Unite.Assign.ApplicationParts.StaffSelector
{
    public class SelectStaffViewModel : Common.ViewModelBase
    {
        private Models.DeviceWithUserModel _selectedStaff;
        private string _header;
        private bool _showOk;

        /// <summary>
        /// Starts as true, so the selection counts as canceled unless something explicitly sets
        /// this to false.
        /// </summary>
        public bool WasCanceled { get; set; } = true;
        
        public SelectStaffViewModel()
        {
            Staff = new ObservableCollection<Models.DeviceWithUserModel>();
            Header = LocalizedResources.Strings.StaffSelector_Header;
            
            // Each sample entry has a device whose user carries only a call id, a separate user
            // with names, and no badge.
            if (InDesignMode)
            {
                var staff = new[]
                {
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "100"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Örjan",
                            LastName = "BergStröm"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null),
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "200"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Lena",
                            LastName = "Dahlgren"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null),
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "300"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Nora",
                            LastName = "van Holt"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null),
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "400"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Sofia",
                            LastName = "Konstantinopoulidou"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null),
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "500"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Emma",
                            LastName = "Jones"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null),
                    new Models.DeviceWithUserModel(
                        new Presentation.Facades.Models.DeviceAddressModel
                        {
                            User = new Presentation.Facades.Models.UserModel
                            {
                                CallId = "600"
                            }
                        },
                        new Presentation.Facades.Models.UserModel
                        {
                            FirstName = "Ida",
                            LastName = "Strand"
                        },
                        (Presentation.Facades.Models.RtlsBadgeModel)null)
                };

                Staff.AddRange(staff);
                // Preselecting the fourth sample makes the designer show a highlighted row with OK
                // visible.
                SelectedStaff = staff[3];
            }
        }

        public override void Initialize(IShellViewModel svm, Data.IUniteFacade facade)
        {
            base.Initialize(svm, facade);
        }

        public override void Unload()
        {
            base.Unload();
        }

        public ObservableCollection<Models.DeviceWithUserModel> Staff { get; }

        /// <summary>
        /// Holds the chosen entry, or null when nothing is chosen.
        /// </summary>
        public Models.DeviceWithUserModel SelectedStaff
        {
            get => _selectedStaff;
            set
            {
                SetProperty(ref _selectedStaff, value);
                // Runs after every assignment, even an unchanged one, so ShowOk is true exactly
                // when an entry is selected.
                ShowOk = _selectedStaff != null;
            }
        }

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public bool ShowOk
        {
            get => _showOk;
            set => SetProperty(ref _showOk, value);
        }

        /// <summary>
        /// A null message keeps the current header, and a null id leaves the current selection
        /// untouched.
        /// </summary>
        public void PrepareView(IReadOnlyList<Models.DeviceWithUserModel> staff, string message = null,
            int? selectedStaffId = null)
        {
            // Appends to the existing collection without clearing it first.
            Staff.AddRange(staff);
            if (message != null)
            {
                Header = message;
            }

            if (selectedStaffId != null)
            {
                // Matches on the user's Id. If no entry has that id, for example 7 when the list
                // holds ids 1 to 3, FirstOrDefault returns null. That clears any earlier selection
                // and hides OK.
                var staffEntry = Staff.FirstOrDefault(s => s.User.Id == selectedStaffId);
                SelectedStaff = staffEntry;
            }
        }
    }
}

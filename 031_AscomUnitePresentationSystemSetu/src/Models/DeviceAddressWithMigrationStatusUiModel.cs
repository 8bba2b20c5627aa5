/*
 * Extends a device address model with a warning state and its tooltip text. Each setter stores the
 * new value and calls OnPropertyChanged only when it differs from the stored one.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using AutoMapper;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class DeviceAddressWithMigrationStatusUiModel: DeviceAddressModel
    {
        FeedbackType showWarning;
        string warningToolTip;

        public FeedbackType ShowWarning
        {
            get { return showWarning; }
            set
            {
                // Equal values return early, so assigning the same warning state again raises no
                // notification.
                if (value == showWarning) return;
                showWarning = value;
                OnPropertyChanged(() => ShowWarning);                
            }
        }

        public string WarningToolTip
        {
            get { return warningToolTip; }
            set
            {
                // String == compares by value, so identical text, or null over null, leaves the
                // field and notifications untouched.
                if (value == warningToolTip) return;
                warningToolTip = value;
                OnPropertyChanged(() => WarningToolTip);                
            }
        }
    }
}

/*
 * Holds a result as a bindable model: a work shift, a base work shift, three lists of assignments
 * and device addresses, a date-time and a user account string. Every setter except the one for
 * ActivationDateTime raises a change notification through the inherited OnPropertyChanged. None of
 * them compares with the old value first, so each assignment notifies even when the value is
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ActiveAssignmentsResultModel : NotificationModel
    {
        private WorkShiftModel workshift;
        private WorkShiftModel baseWorkshift;
        private List<WorkShiftAssignmentSmallModel> workshiftAssignmentsSmall;
        private List<UserAssignmentLiteModel> userAssignments;
        private List<DeviceAddressModel> catchNetOnlyDeviceAdresses;
        private DateTime activationDateTime;
        private string activatedByUserAccount;

        public WorkShiftModel WorkShift
        {
            get { return workshift; }
            set
            {
                workshift = value;
                OnPropertyChanged(() => WorkShift);
            }
        }

        public WorkShiftModel BaseWorkShift
        {
            get { return baseWorkshift; }
            set
            {
                baseWorkshift = value;
                OnPropertyChanged(() => BaseWorkShift);
            }
        }
        public IEnumerable<WorkShiftAssignmentSmallModel> WorkshiftAssignmentsSmall
        {
            get { return workshiftAssignmentsSmall; }
            set
            {
                // Copies the incoming sequence into a new list, so later changes to the caller's
                // collection do not show here. A null value makes the List constructor throw
                // ArgumentNullException.
                workshiftAssignmentsSmall = new List<WorkShiftAssignmentSmallModel>(value);
                OnPropertyChanged(() => WorkshiftAssignmentsSmall);
            }
        }

        public IEnumerable<UserAssignmentLiteModel> UserAssignments
        {
            get { return userAssignments; }
            set
            {
                // Same copy-on-set rule: the model owns its own list, and a null value throws.
                userAssignments = new List<UserAssignmentLiteModel>(value);
                OnPropertyChanged(() => UserAssignments);
            }
        }

        public IEnumerable<DeviceAddressModel> CatchNetOnlyDeviceAdresses
        {
            get { return catchNetOnlyDeviceAdresses; }
            set
            {
                // Same copy-on-set rule as the other list properties.
                catchNetOnlyDeviceAdresses = new List<DeviceAddressModel>(value);
                OnPropertyChanged(() => CatchNetOnlyDeviceAdresses);
            }
        }

        public DateTime ActivationDateTime
        {
            get { return activationDateTime; }
            // Only stores the value, so bound views are not told when this property alone changes.
            set { activationDateTime = value; }
        }

        public string ActivatedByUserAccount
        {
            get { return activatedByUserAccount; }
            set
            {
                activatedByUserAccount = value;
                OnPropertyChanged(() => ActivatedByUserAccount);
            }
        }
    }
}

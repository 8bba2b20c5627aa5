/*
 * Bindable user data for WPF views. Each setter stores its field and raises a change for its
 * property, through Prism's lambda overload that resolves the property name. FullName,
 * TemporaryCallId and MayUseSharedDevice are not stored here but read on each get from
 * OriginalModel, so they follow that model rather than the FirstName and LastName fields.
 */
using System;
using System.Globalization;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class UserGuiModel : BindableBase
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value;
            OnPropertyChanged(() => Id);}
        }

        private string firstName;
        public string FirstName
        {
            get { return firstName; }
            set
            {
                // FullName is read from OriginalModel, so raising it here only prompts bindings to
                // re-read it; it is not rebuilt from FirstName and LastName.
                firstName = value;
                OnPropertyChanged(() => FirstName);
                OnPropertyChanged(() => FullName);
            }
        }

        private string lastName;
        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged(() => LastName);
                OnPropertyChanged(() => FullName);
            }
        }

        private string initials;
        public string Initials
        {
            get { return initials; }
            set
            {
                initials = value;
                OnPropertyChanged(() => Initials);
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Starts true, and only the IsEnabled setter changes it.
        /// </summary>
        private bool isEnabled = true;

        private Uri url;
        public Uri ImageUri
        {
            get { return url; }
            set
            {
                url = value;
                OnPropertyChanged(() => ImageUri);
            }
        }

        private System.Windows.Media.Imaging.BitmapImage imageAsBitmap;
        public System.Windows.Media.Imaging.BitmapImage ImageAsBitmap
        {
            get { return imageAsBitmap; }
            set
            {
                imageAsBitmap = value;
                OnPropertyChanged(() => ImageAsBitmap);
            }
        }

        private string callId;
        public string CallId
        {
            get { return callId; }
            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
            }
        }

        private DeviceAddressGuiModel deviceAddress;
        public DeviceAddressGuiModel DeviceAddress
        {
            get { return deviceAddress; }
            set
            {
                deviceAddress = value;
                OnPropertyChanged(() => DeviceAddress);
                // Bindings on IsEnabled are told to re-read, but the value they get is still the
                // isEnabled field, which this setter does not touch.
                OnPropertyChanged(() => IsEnabled);
            }
        }

        private bool assignedToCurrentShift;
        public bool IsAssignedToCurrentShift
        {
            get { return assignedToCurrentShift; }
            set
            {
                assignedToCurrentShift = value;
                OnPropertyChanged(() => IsAssignedToCurrentShift);
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public bool MayUseSharedDevice
        {
            get
            {
                // Like TemporaryCallId and FullName, this is evaluated through OriginalModel on
                // every read, with nothing cached in this object.
                return OriginalModel.MayUseSharedDevice();
            }
        }

        public string TemporaryCallId
        {
            get
            {
                return OriginalModel.TemporaryCallId();
            }
        }

        public string FullName
        {
            get
            {
                return OriginalModel.FullName();
            }
        }

        private UserModel originalModel;
        public UserModel OriginalModel
        {
            get { return originalModel; }
            set
            {
                // SetProperty stores the value and notifies only when it differs from the current
                // one, and it notifies for OriginalModel alone, so bindings on the three derived
                // properties are not told.
                SetProperty(ref originalModel, value);
            }
        }

        public void ResfreshCurrentObjects()
        {
            // Lets callers make bindings re-read TemporaryCallId, which no setter in this class
            // announces.
            OnPropertyChanged(nameof(TemporaryCallId));
        }

        public override string ToString()
        {            
            // The invariant culture keeps the Id format fixed, and the image is reported only as
            // present or absent.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0} {1} {2} {3} {4}", Id, FirstName, LastName, Title, ImageUri != null ? "Has img" : "No img");
        }
    }
}

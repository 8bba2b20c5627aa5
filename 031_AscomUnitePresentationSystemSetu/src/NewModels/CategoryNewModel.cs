/*
 * Models one category for editing: name, service, IP and extension, broadcast and multicast flags,
 * and an optional set of composite parts. It maps from CategoryContract. Setters that guard on
 * change store the value, raise notifications for the property and for the properties that depend
 * on it, and then validate, so rules always read current values. Field validation is skipped while
 * the model is untouched (IsVirgin). ModuleKind and IsComposite decide which IP, broadcast and
 * multicast rules apply. Equality rests on Id alone.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class CategoryNewModel : ValidationObject, IMapFrom<CategoryContract>
    {
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                // Id and ModuleCategoryId raise notifications on every assignment, even when the
                // value is unchanged.
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private int moduleCategoryId;
        public int ModuleCategoryId
        {
            get { return moduleCategoryId; }
            set
            {
                moduleCategoryId = value;
                OnPropertyChanged(() => ModuleCategoryId);
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(() => Name);
                    // DisplayName is built from Name, so a name change must refresh it too.
                    OnPropertyChanged(() => DisplayName);
                    ValidateName();
                }
            }
        }

        /// <summary>
        /// With Name "Pager" and ModuleName null this yields "Pager ()".
        /// </summary>
        public string DisplayName => $"{Name} ({ModuleName ?? string.Empty})";

        private string ip;
        public string Ip
        {
            get { return ip; }
            set
            {
                if (ip != value)
                {
                    ip = value;
                    OnPropertyChanged(() => Ip);
                    ValidateIp();
                }
            }
        }

        private string service;
        public string Service
        {
            get { return service; }
            set
            {
                if (service != value)
                {
                    service = value;
                    OnPropertyChanged(() => Service);
                    // CanUseMulticasting and CanUseBroadcasting both read Service and IsComposite,
                    // so both setters raise these two notifications.
                    OnPropertyChanged(() => CanUseMulticasting);
                    OnPropertyChanged(() => CanUseBroadcasting);
                    ValidateService();
                }
            }
        }

        private string serviceExtension;
        public string ServiceExtension
        {
            get { return serviceExtension; }
            set
            {
                if (serviceExtension != value)
                {
                    serviceExtension = value;
                    OnPropertyChanged(() => ServiceExtension);
                    ValidateServiceExtension();
                }
            }
        }

        private bool broadCast;
        public bool BroadCast
        {
            get { return broadCast; }
            set
            {
                if (broadCast != value)
                {
                    broadCast = value;
                    OnPropertyChanged(() => BroadCast);
                }
            }
        }

        private bool multiCast;
        public bool MultiCast
        {
            get { return multiCast; }
            set
            {
                if (multiCast != value)
                {
                    multiCast = value;
                    OnPropertyChanged(() => MultiCast);
                }
            }
        }

        private bool isComposite;

        public bool IsComposite
        {
            get { return isComposite; }
            set
            {
                if (isComposite != value)
                {
                    isComposite = value;
                    OnPropertyChanged(() => IsComposite);
                    OnPropertyChanged(() => CanUseMulticasting);
                    OnPropertyChanged(() => CanUseBroadcasting);
                }
            }
        }

        private ObservableCollection<CategoryCompositePartNewModel> compositeParts;

        public ObservableCollection<CategoryCompositePartNewModel> CompositeParts
        {
            get { return compositeParts; }
            set
            {                
                // The whole collection is replaced, with no change check and no validation of the
                // parts.
                compositeParts = value;
                OnPropertyChanged(() => CompositeParts);
            }
        }

        private int moduleId;
        public int ModuleId
        {
            get { return moduleId; }
            set
            {
                if (moduleId != value)
                {
                    moduleId = value;
                    OnPropertyChanged(() => ModuleId);
                }
            }
        }

        private string moduleName;
        public string ModuleName
        {
            get { return moduleName; }
            set
            {
                if (moduleName != value)
                {
                    moduleName = value;
                    OnPropertyChanged(() => ModuleName);
                }
            }
        }

        /// <summary>
        /// Untouched means no positive Id, every text field still null and both flags false. An
        /// empty string or a set flag ends this state.
        /// </summary>
        public bool IsVirgin => Id <= 0 && Name == null && Ip == null && Service == null && ServiceExtension == null && !BroadCast && !MultiCast;

        /// <summary>
        /// This property raises no notification. The value 11 selects the alternative rules in
        /// CanUseBroadcasting, CanUseMulticasting and ValidateIp.
        /// </summary>
        public int ModuleKind { get; set; }

        /// <summary>
        /// Never allowed for composites. Otherwise S900 or DECT (any case) qualify for every
        /// ModuleKind, and Axess qualifies only when ModuleKind is 11.
        /// </summary>
        public bool CanUseBroadcasting => !IsComposite && Service != null &&
            (Service.Equals("S900", StringComparison.OrdinalIgnoreCase) || Service.Equals("DECT", StringComparison.OrdinalIgnoreCase) ||
            (Service.Equals("Axess", StringComparison.OrdinalIgnoreCase) && ModuleKind == 11));

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, S900 qualifies for every ModuleKind, while
        /// DECT qualifies only when ModuleKind is not 11. Composites never qualify.
        /// </summary>
        public bool CanUseMulticasting => !IsComposite && Service != null &&
                                          (Service.Equals("S900", StringComparison.OrdinalIgnoreCase) || Service.Equals("DECT", StringComparison.OrdinalIgnoreCase) &&
                                           !(ModuleKind == 11));

        /// <summary>
        /// Only models of exactly the same runtime type with equal Id are equal, so two unsaved
        /// models with Id 0 compare equal. GetHashCode uses Id to stay consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return Id == ((CategoryNewModel)obj).Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        protected void ValidateName()
        {
            if (!IsVirgin)
            {
                ValidateNotNullOrSpace(Name, () => Name, LocalizationResource.Infrastructure_CategoryName_CannotBeEmpty);
                ValidateMaxLength(Name, 255, () => Name, LocalizationResource.Infrastructure_CategoryName_CannotBeLongerThan255);
            }
        }

        protected void ValidateIp()
        {
            // Composite categories skip the IP check entirely. Otherwise the IP must be non-blank.
            if (!IsVirgin && !IsComposite)
            {
                ValidateNotNullOrSpace(Ip, () => Ip, LocalizationResource.Infrastructure_IpAddress_CannotBeEmpty);
                if (ModuleKind == 11)
                {
                    ValidateCondition(()=> !Ip.IsIPv4() && Ip != "0.0.0.0" ||
                        (Ip == "127.0.0.1" && Service != null && !Service.Equals("USDTEST", StringComparison.OrdinalIgnoreCase)), () => Ip, LocalizationResource.Infrastructure_IpAddress_IsInvalid);
                }
                else
                {
                    ValidateCondition(()=> !Ip.IsIPv4() || (Ip == "0.0.0.0" && !IsComposite), () => Ip, LocalizationResource.Infrastructure_IpAddress_IsInvalid);
                }
            }
        }

        protected void ValidateService()
        {
            if (!IsVirgin)
            {
                ValidateNotNullOrSpace(Service, () => Service, LocalizationResource.Infrastructure_Service_CannotBeEmpty);
                // Service is required and is limited to 20 characters.
                ValidateMaxLength(Service, 20, () => Service, LocalizationResource.Infrastructure_Service_CannotBeLongerThan20);
            }
        }

        protected void ValidateServiceExtension()
        {
            if (!IsVirgin)
            {
                // Only a maximum length of 206 applies, so an empty or null extension passes.
                ValidateMaxLength(ServiceExtension, 206, () => ServiceExtension, LocalizationResource.Infrastructure_ServiceExtension_CannotBeLongerThan206);
            }
        }

        protected void ValidateBroadCast()
        {
            // The error is recorded only while broadcast is switched on for a category that
            // CanUseBroadcasting does not allow.
            if (!IsVirgin && BroadCast)
            {
                ValidateCondition(()=> !CanUseBroadcasting, () => BroadCast, "Broadcast is limited to certain categories.");
            }
        }
    }
}

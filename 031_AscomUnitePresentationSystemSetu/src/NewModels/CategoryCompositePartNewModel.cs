/*
 * Holds one IP address and service extension pair of a composite category as a bindable,
 * self-validating model that maps to and from CategoryCompositePartContract and from its own type.
 * Each setter stores the new value, raises notifications for the property and for IsVirgin, and
 * then re-validates that property, so validation always sees the new value. A part whose two
 * fields are both null counts as untouched and skips field validation. Validate adds a uniqueness
 * check against sibling parts to both field checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class CategoryCompositePartNewModel : ValidationObject,
        IHaveCustomMappings,
        IMapFrom<CategoryCompositePartContract>,
        IMapTo<CategoryCompositePartContract>,
        IMapFrom<CategoryCompositePartNewModel>
    {
        private string ip;
        public string Ip
        {
            get { return ip; }
            set
            {
                // The equality guard keeps a repeated assignment of the same string from raising
                // notifications or running validation again.
                if (ip != value)
                {
                    ip = value;
                    OnPropertyChanged(() => Ip);
                    OnPropertyChanged(() => IsVirgin);
                    ValidateIp();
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
                    OnPropertyChanged(() => IsVirgin);
                    ValidateServiceExtension();
                }
            }
        }

        /// <summary>
        /// True only while both fields are null, so an empty string counts as touched and is
        /// validated, while IsBlank treats null and empty alike.
        /// </summary>
        public bool IsVirgin => Ip == null && ServiceExtension == null;

        public bool IsBlank => string.IsNullOrEmpty(Ip) && string.IsNullOrEmpty(ServiceExtension);

        public void ValidateIsUnique(IEnumerable<CategoryCompositePartNewModel> list)
        {
            if (!string.IsNullOrEmpty(Ip))
            {
                var duplicateIp = list.Any(item => item != this && !string.IsNullOrEmpty(item.Ip) &&
                                                   item.Ip.Equals(Ip, StringComparison.InvariantCultureIgnoreCase));
                ValidateCondition(() => duplicateIp, () => Ip, LocalizationResource.Infrastructure_CategoryName_IsNotUnique);
            }
        }

        public bool Validate(IEnumerable<CategoryCompositePartNewModel> list)
        {
            ValidateIsUnique(list);
            ValidateIp();
            ValidateServiceExtension();

            // Returns true when errors exist, not when the part is valid.
            return HasErrors;
        }

        public override string ToString() => $"{Ip}, {ServiceExtension}, IsVirgin={IsVirgin}, HasErrors={HasErrors}";

        public void CreateMappings(IConfiguration configuration)
        {
            // Timestamp on the model is left out of the contract-to-model map, so mapping a
            // contract keeps the model's own value.
            configuration.CreateMap<CategoryCompositePartContract, CategoryCompositePartNewModel>()
                .ForMember(d => d.Timestamp, opt => opt.Ignore());
        }

        protected void ValidateIp()
        {
            if (!IsVirgin)
            {
                ValidateNotNullOrSpace(Ip, () => Ip, LocalizationResource.Infrastructure_IpAddress_CannotBeEmpty);
                ValidateCondition(()=> !Ip.IsIPv4(), () => Ip, LocalizationResource.Infrastructure_IpAddress_IsInvalid); }
        }

        private void ValidateServiceExtension()
        {
            if (!IsVirgin)
            {
                ValidateMaxLength(ServiceExtension, 206, () => ServiceExtension, LocalizationResource.Infrastructure_ServiceExtension_CannotBeLongerThan206);
            }
        }

    }
}

using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using AutoMapper;
using Xunit;
using FacadeConverters = Ascom.Unite.Presentation.Facades.Converters;

namespace Part016.Tests
{
    public class IntegrationKindTests
    {
        // 004 maps a loaded integration's Kind through this (its AutoMapper setup needs WPF).
        private static IntegrationKindModel Load(IntegrationTemplateDataContract template, DriverDataContract driver = null)
        {
            return FacadeConverters.IntegrationKindModelConverter.KindOf(new IntegrationDataContract { Id = 7, Name = "I", Template = template, Driver = driver });
        }

        [Fact]
        public void LoadedIntegration_KnowsItsKind()
        {
            // A Telligence integration is a nurse-call one, with the server's owner name.
            var telligence = Load(new IntegrationTemplateDataContract { IntegrationKind = IntegrationKindDataContract.Telligence });
            Assert.Equal(IntegrationKindModel.Telligence, telligence);
            Assert.True(IntegrationKindDataContractConverter.IsIntegratedNurseCall(telligence));
            Assert.Equal("TELLIGENCE", IntegrationKindDataContractConverter.ConvertToOwnerName(telligence));

            // EHR keeps its own name although other parts' names are aliases of it.
            var ehr = Load(new IntegrationTemplateDataContract { IntegrationKind = IntegrationKindDataContract.EHR });
            Assert.Equal("EHR", IntegrationKindDataContractConverter.Name(ehr));
            Assert.False(IntegrationKindDataContractConverter.IsIntegratedNurseCall(ehr));

            // A CustomEventAPI template is queried as CustomConnect but is its own kind.
            var customEvents = Load(new IntegrationTemplateDataContract { IntegrationKind = IntegrationKindDataContract.CustomConnect, IntegrationKindExtended = KnownIntegrationKinds.CustomEventAPI });
            Assert.Equal(IntegrationKindModel.CustomEventAPIIntegration, customEvents);

            // Without a template the driver tells the kind.
            Assert.Equal(IntegrationKindModel.RTLS, Load(null, new DriverDataContract { IntegrationKind = IntegrationKindDataContract.RTLS }));
        }

        [Fact]
        public void NurseCallKinds_FindTheModulesThatCarryThem()
        {
            // A site's modules get their kind through the enum map 004's MapperInitializer registers; Add
            // and the nurse-call organisation mapping look for modules of the kind the integration kind gives.
            Mapper.CreateMap<ModuleTypeDataContract, ModuleKind>();
            Assert.Equal(Mapper.Map<ModuleTypeDataContract, ModuleKind>(ModuleTypeDataContract.TelligenceConnect), IntegrationKindDataContractConverter.ConvertToModuleKind(IntegrationKindModel.Telligence));
            Assert.Equal(Mapper.Map<ModuleTypeDataContract, ModuleKind>(ModuleTypeDataContract.SourceTelecareIntegrated), IntegrationKindDataContractConverter.ConvertToModuleKind(IntegrationKindModel.TeleCareIntegrated));
            Assert.Equal(Mapper.Map<ModuleTypeDataContract, ModuleKind>(ModuleTypeDataContract.EzCare), IntegrationKindDataContractConverter.ConvertToModuleKind(IntegrationKindModel.EzCare));

            // No module carries RTLS or TeleCare, so Add asks for none.
            Assert.Equal(ModuleKind.Unknown, IntegrationKindDataContractConverter.ConvertToModuleKind(IntegrationKindModel.RTLS));
            Assert.Equal(ModuleKind.Unknown, IntegrationKindDataContractConverter.ConvertToModuleKind(IntegrationKindModel.TeleCare));
        }

        [Fact]
        public void LicensedKinds_ReachTheKindPicker()
        {
            // The seeded Custom Event API kind has no base kind; Xprezz.NET is seeded as "Xprezznet".
            Assert.Equal(IntegrationKindModel.CustomEventAPIIntegration, IntegrationKindDataContractToModelConverter.ConvertToModel(KnownIntegrationKinds.CustomEventAPI));
            Assert.Equal(IntegrationKindModel.XprezzNet, IntegrationKindDataContractToModelConverter.ConvertToModel(KnownIntegrationKinds.Get(IntegrationKindDataContract.Xprezznet)));
        }

        [Fact]
        public void AddIsEnabled_OnlyWithTemplateModuleNameAndSite()
        {
            var integration = new IntegrationModel { Template = new IntegrationTemplateModel(), Module = new ModuleModel(), Name = "Ward A", Site = new SiteModel() };
            Assert.True(IntegrationAddRule.HasWhatAddNeeds(integration, false));
            Assert.False(IntegrationAddRule.HasWhatAddNeeds(integration, true));

            integration.Name = string.Empty;
            Assert.False(IntegrationAddRule.HasWhatAddNeeds(integration, false));

            // A template that uses the event manager needs no module.
            integration.Name = "Ward A";
            integration.Module = null;
            Assert.False(IntegrationAddRule.HasWhatAddNeeds(integration, false));
            integration.Template.UsesEventManager = true;
            Assert.True(IntegrationAddRule.HasWhatAddNeeds(integration, false));
        }

        private static IntegrationKindDataContract RoundTrip(IntegrationKindDataContract kind)
        {
            var serializer = new DataContractSerializer(typeof(IntegrationKindDataContract));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, kind);
                stream.Position = 0;
                return (IntegrationKindDataContract)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void PickedKind_ArrivesAsTheContractMemberItMeans()
        {
            // 031 looks for Rtls, 016 for IntegratedNurseCall; 004's facade casts the kind it is asked for
            // (AlarmManagementFacadeWeb.cs:473) and the contract goes out by name.
            Assert.Equal(IntegrationKindDataContract.RTLS, RoundTrip((IntegrationKindDataContract)IntegrationKindModel.Rtls));
            Assert.Equal(IntegrationKindDataContract.CustomConnect, RoundTrip((IntegrationKindDataContract)IntegrationKindModel.IntegratedNurseCall));
            Assert.Equal(IntegrationKindDataContract.TeleCareIntegrated, RoundTrip((IntegrationKindDataContract)IntegrationKindModel.TeleCareIntegrated));

            // Every kind 016's picker offers is one the contract has (CustomEventAPIIntegration is sent as CustomConnect).
            var undefined = Enum.GetValues(typeof(IntegrationKindModel)).Cast<IntegrationKindModel>()
                .Where(kind => kind != IntegrationKindModel.CustomEventAPIIntegration && !Enum.IsDefined(typeof(IntegrationKindDataContract), (int)kind));
            Assert.Empty(undefined);
        }
    }
}

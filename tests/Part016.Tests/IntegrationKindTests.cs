using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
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

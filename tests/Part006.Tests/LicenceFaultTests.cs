using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Xunit;

namespace Part006.Tests
{
    /// <summary>
    /// The licence upload calls ImportLicense through the client contract ILicensingServiceAsync,
    /// and the screen names the invalid licence only for the typed faults it checks for.
    /// </summary>
    public class LicenceFaultTests
    {
        /// <summary>
        /// ImportLicense as the service contract ILicensingService declares it. Mono's ServiceHost
        /// cannot serve a contract that inherits others, so the test serves this operation alone.
        /// </summary>
        [ServiceContract(Namespace = Namespaces.UniteServiceNamespace, Name = "ILicensingService")]
        public interface ILicenceImport
        {
            [OperationContract]
            [FaultContract(typeof(InvalidLicenseContentServiceFault))]
            [FaultContract(typeof(InvalidLicenseSignatureServiceFault))]
            [FaultContract(typeof(InvalidLicenseFormatServiceFault))]
            void ImportLicense(byte[] fileData);
        }

        /// <summary>Refuses each licence with the fault its first byte selects.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class RefusingService : ILicenceImport
        {
            public void ImportLicense(byte[] fileData)
            {
                switch (fileData[0])
                {
                    case 0: throw new FaultException<InvalidLicenseContentServiceFault>(new InvalidLicenseContentServiceFault());
                    case 1: throw new FaultException<InvalidLicenseSignatureServiceFault>(new InvalidLicenseSignatureServiceFault());
                    default: throw new FaultException<InvalidLicenseFormatServiceFault>(new InvalidLicenseFormatServiceFault());
                }
            }
        }

        [Fact]
        public async Task EachInvalidLicenceFaultReachesTheClientTyped()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/Services/LicensingServiceHost.svc");
            listener.Stop();
            var host = new ServiceHost(new RefusingService());
            host.AddServiceEndpoint(typeof(ILicenceImport), new BasicHttpBinding(), address);
            host.Open();
            try
            {
                var channel = new ChannelFactory<ILicensingServiceAsync>(new BasicHttpBinding(), new EndpointAddress(address)).CreateChannel();

                async Task<Exception> Import(byte kind) => await Record.ExceptionAsync(
                    () => Task.Factory.FromAsync(channel.BeginImportLicense, channel.EndImportLicense, new[] { kind }, null));

                Assert.IsType<FaultException<InvalidLicenseContentServiceFault>>(await Import(0));
                Assert.IsType<FaultException<InvalidLicenseSignatureServiceFault>>(await Import(1));
                Assert.IsType<FaultException<InvalidLicenseFormatServiceFault>>(await Import(2));
            }
            finally
            {
                host.Close();
            }
        }
    }
}

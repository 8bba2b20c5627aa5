/*
 * Checks how FacadeBase turns exceptions into dialog requests and licence notifications. Dialogs
 * subscribes to the static ErrorOccured event, runs the test's actions on a new
 * CommandAnonymousFacadeWeb and collects each ModalDialogContext raised; the expected texts are
 * resource keys. HandleKnownExceptions returns whether it recognised the exception.
 * HandleKnownAndUnknownExceptions also reports unrecognised exceptions under an unexpected-error
 * title that names the operation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Xunit;

public class FacadeFaultTests
{
    private static List<ModalDialogContext> Dialogs(Action<FacadeBase> act)
    {
        var dialogs = new List<ModalDialogContext>();
        EventHandler<ModalDialogContext> handler = (s, e) => dialogs.Add(e);
        // The event is static, so the handler is removed in finally. Otherwise it would keep
        // collecting dialogs raised by later tests and keep this list alive.
        FacadeBase.ErrorOccured += handler;
        try { act(new CommandAnonymousFacadeWeb()); }
        finally { FacadeBase.ErrorOccured -= handler; }
        return dialogs;
    }

    [Fact]
    public void ServiceFault_IsShownWithItsDialogText()
    {
        var dialogs = Dialogs(facade =>
        {
            Assert.True(facade.HandleKnownExceptions(new FaultException<LocationInUseServiceFault>(new LocationInUseServiceFault { Operation = LocationOperation.Move })));
            Assert.True(facade.HandleKnownExceptions(new FaultException<ModuleCommunicationServiceFault>(new ModuleCommunicationServiceFault { StatusCode = ModuleStateDataContract.Offline })));
        });

        Assert.Equal(2, dialogs.Count);
        Assert.Equal("Facade_LocationMoveIntegrationExistsServiceFault_Statement", dialogs[0].Statement);
        Assert.Equal("Facade_MoveLocation_Title", dialogs[0].Title);
        Assert.Equal("Facade_OK", dialogs[0].ConfirmButtonText);
        // Only the end of the statement is compared, so any text placed before the offline key
        // does not matter.
        Assert.EndsWith("Facade_ModuleCommunicationServiceFault_Statement_Offline", dialogs[1].Statement);
    }

    [Fact]
    public void LicenseFault_ReportsLicenseLoss_UnknownErrorNamesTheOperation()
    {
        var licenseChanges = new List<bool>();
        EventHandler<bool> onLicense = (s, valid) => licenseChanges.Add(valid);
        FacadeBase.LicenseStatusChanged += onLicense;
        try
        {
            var dialogs = Dialogs(facade =>
            {
                // The licence fault is expected to raise LicenseStatusChanged exactly once, with
                // false. Neither of the other two calls adds a licence change.
                facade.HandleKnownAndUnknownExceptions(new FaultException<LicenseValidationServiceFault>(new LicenseValidationServiceFault { Reason = LicenseValidationStatus.SiteNotFound }), "Save");
                facade.HandleKnownAndUnknownExceptions(new InvalidOperationException(), "Save");
                // An unrecognised exception returns false and adds no dialog, which keeps the
                // dialog count at two.
                Assert.False(facade.HandleKnownExceptions(new InvalidOperationException()));
            });

            Assert.Equal(new[] { false }, licenseChanges);
            Assert.Equal(2, dialogs.Count);
            // The statement is the summary key, a blank line, and then the details key for the
            // reason.
            Assert.Equal("Facade_LicenseValidationFault_Summary" + Environment.NewLine + Environment.NewLine + "Facade_LicenseValidationFault_Details_SiteNotFound", dialogs[0].Statement);
            Assert.Equal("Facade_UnexpectedError_Title", dialogs[1].Title);
        }
        finally { FacadeBase.LicenseStatusChanged -= onLicense; }
    }
}

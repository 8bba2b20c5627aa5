/*
 * Maps client activation data between the service contract and the presentation model in both
 * directions, using Mapperly-generated extension methods. With reference handling on, an object
 * reached twice in one graph maps to a single target instance.
 */
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.EventView.Services.DataContracts;
using Riok.Mapperly.Abstractions;

namespace Ascom.Unite.EventView.Presentation.Facades.Converters;

[Mapper(UseReferenceHandling = true)]
public static partial class EventViewClientIsActivateConverter
{
    /// <summary>
    /// Username is copied into UniqueUsername, PasswordHash is left unset, and the contract's Json
    /// and Token are dropped.
    /// </summary>
    [MapProperty(nameof(EventViewClientIsActivateDataContract.Username), nameof(EventViewClientIsActivateModel.UniqueUsername))]
    [MapperIgnoreTarget(nameof(EventViewClientIsActivateModel.PasswordHash))]
    [MapperIgnoreSource(nameof(EventViewClientIsActivateDataContract.Json))]
    [MapperIgnoreSource(nameof(EventViewClientIsActivateDataContract.Token))]
    public static partial EventViewClientIsActivateModel Convert(this EventViewClientIsActivateDataContract dataContract);

    /// <summary>
    /// For the reverse mapping, Json and Token are not set on the contract, and neither
    /// UniqueUsername nor PasswordHash is copied from the model.
    /// </summary>
    [MapperIgnoreTarget(nameof(EventViewClientIsActivateDataContract.Json))]
    [MapperIgnoreTarget(nameof(EventViewClientIsActivateDataContract.Token))]
    [MapperIgnoreSource(nameof(EventViewClientIsActivateModel.UniqueUsername))]
    [MapperIgnoreSource(nameof(EventViewClientIsActivateModel.PasswordHash))]
    public static partial EventViewClientIsActivateDataContract Populate(this EventViewClientIsActivateModel model);
}

namespace AutoMapper { public class IgnoreMapAttribute : System.Attribute { } }
namespace Ascom.Unite.Presentation.Facades { using M = Ascom.Unite.Services.DataContracts.ModuleStateDataContract; static class ModuleCommunicationStatus { public const M Faulted = M.Faulted, Offline = M.Offline, Querying = M.Querying, SyncRequired = M.SyncRequired, Synchronizing = M.Synchronizing; } }

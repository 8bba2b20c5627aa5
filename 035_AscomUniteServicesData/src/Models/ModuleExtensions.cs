namespace Ascom.Unite.Services.Data.Models
{
    public static class ModuleExtensions
    {
        /// <summary>
        /// The module's kind, from its capability tree (ModuleInformation.ModuleKind).
        /// </summary>
        public static int GetKind(this Module module)
        {
            return module.Capability?.ModuleInformation?.ModuleKind ?? 0;
        }
    }
}

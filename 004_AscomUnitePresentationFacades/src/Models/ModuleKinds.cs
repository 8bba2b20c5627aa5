namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Numeric ids of <see cref="ModuleKind"/> values.
    /// </summary>
    public static class ModuleKinds
    {
        public static int EnumToId(ModuleKind kind) => (int)kind;
    }
}

using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Options for how to match application setting patterns with the setting name.
    /// </summary>
    public enum ApplicationSettingPatternKind
    {
        /// <summary>
        /// Match the settings name to patterns using &quot;StartsWith&quot;.
        /// </summary>
        StartsWith,
        /// <summary>
        /// Match the settings name to patterns using &quot;EndsWith&quot;.
        /// </summary>
        EndsWith,
        /// <summary>
        /// Match the settings name to patterns using &quot;Contains&quot;.
        /// </summary>
        Contains,
        /// <summary>
        /// Match the settings name to patterns using &quot;Equals&quot;.
        /// </summary>
        Equals,
        /// <summary>
        /// Match the settings name to patterns using &quot;SqlServerLike&quot;.
        /// </summary>
        SqlServerLike
    }

}

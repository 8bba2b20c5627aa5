using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Extension keyed by a Guid; the deriving class must assign Id itself, because the database
    /// does not generate it.
    /// </summary>
    public interface IDataExtensionGuid
    {
        /// <summary>
        /// The unique identifier of this generic extension
        /// Note that this should have a [DatabaseGenerated(DatabaseGeneratedOption.None)] tag in the deriving class
        /// to avoid the primary key generated from DB through IDENTITY(1,1)
        /// </summary>
        Guid Id { get; set; }
    }
}

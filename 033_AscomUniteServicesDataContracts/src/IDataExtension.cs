/*
 * Requires only a read-write integer Id, with no Timestamp unlike IDataContract.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts
{
    public interface IDataExtension
    {
        int Id { get; set; }
    }
}

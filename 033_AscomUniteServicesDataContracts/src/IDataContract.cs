/*
 * Declares the shape shared by data contracts: a read-write integer Id and a byte-array Timestamp.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts
{
    public interface IDataContract
    {
        int Id { get; set; }

        byte[] Timestamp { get; set; }
    }
}

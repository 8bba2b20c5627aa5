/*
 * Copies a claim entity's identity, timestamp, display name, type and value fields into a new
 * claim data contract.
 */
using System;

using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ClaimConverter
    {
        /// <summary>
        /// A null item causes a NullReferenceException on the first property read.
        /// </summary>
        public static ClaimDataContract Convert(this Claim item)
        {
            return new ClaimDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                DisplayName = item.DisplayName,
                ClaimType = item.ClaimType,
                Value = item.Value,
                ValueType = item.ValueType
            };
        }
    }
}

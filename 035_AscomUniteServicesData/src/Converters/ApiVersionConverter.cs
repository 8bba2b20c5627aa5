/*
 * Extension methods that map an ApiVersion model to its data contract, and copy a contract's
 * values back onto a model. Convert builds a new contract and converts each of the three nested
 * parts only when it is present. Populate overwrites Version and SyncVersion, and replaces a
 * nested part with a freshly populated object only when the contract carries one.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ApiVersionConverter
    {
        public static ApiVersionDataContract Convert(this ApiVersion apiVersion)
        {
            return new ApiVersionDataContract
            {
                Version = apiVersion.Version,
                SyncVersion = apiVersion.SyncVersion,
                Limitation = apiVersion.Limitation != null ? apiVersion.Limitation.Convert() : null,
                Operation = apiVersion.Operation != null ? apiVersion.Operation.Convert() : null,
                RequestOperation = apiVersion.RequestOperation != null ? apiVersion.RequestOperation.Convert() : null
            };
        }

        public static void Populate(this ApiVersion target, ApiVersionDataContract source)
        {
            target.Version = source.Version;
            target.SyncVersion = source.SyncVersion;

            if (source.Limitation != null)
            {
                // A null Limitation, Operation or RequestOperation in the source leaves the
                // target's existing value in place instead of clearing it.
                target.Limitation = new Limitation();
                target.Limitation.Populate(source.Limitation);
            }

            if (source.Operation != null)
            {
                target.Operation = new Operation();
                target.Operation.Populate(source.Operation);
            }

            if (source.RequestOperation != null)
            {
                target.RequestOperation = new Operation();
                target.RequestOperation.Populate(source.RequestOperation);
            }
        }
    }
}

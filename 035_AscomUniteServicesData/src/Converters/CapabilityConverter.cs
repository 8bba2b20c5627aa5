/*
 * Maps a Capability model to its contract and back. The model is made of four optional parts:
 * module information, Unite, API and IP-DECT. Each part is delegated to its own Convert or
 * Populate extension.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class CapabilityConverter
    {
        /// <summary>
        /// Property names differ between the two sides: UniteCapability maps to Unite, ModuleApi to
        /// Api and IpDectCapability to IpDect. Absent parts stay null.
        /// </summary>
        public static CapabilityDataContract Convert(this Capability capability)
        {
            return new CapabilityDataContract
            {
                ModuleInformation = capability.ModuleInformation != null ? capability.ModuleInformation.Convert() : null,
                Unite = capability.UniteCapability != null ? capability.UniteCapability.Convert() : null,
                Api = capability.ModuleApi != null ? capability.ModuleApi.Convert() : null,
                IpDect = capability.IpDectCapability != null ? capability.IpDectCapability.Convert() : null
            };
        }

        public static void Populate(this Capability target, CapabilityDataContract source)
        {
            if (source.ModuleInformation != null)
            {
                // Each part present in the contract replaces the target's existing object with a
                // new one. Parts missing from the contract are left untouched, so Populate never
                // clears a part.
                target.ModuleInformation = new ModuleInformation();
                target.ModuleInformation.Populate(source.ModuleInformation);
            }

            if (source.Unite != null)
            {
                target.UniteCapability = new UniteCapability();
                target.UniteCapability.Populate(source.Unite);
            }

            if (source.Api != null)
            {
                target.ModuleApi = new ModuleApi();
                target.ModuleApi.Populate(source.Api);
            }

            if (source.IpDect != null)
            {
                target.IpDectCapability = new IpDectCapability();
                target.IpDectCapability.Populate(source.IpDect);
            }
        }
    }
}

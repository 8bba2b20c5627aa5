/*
 * Holds a fixed registry of integration kinds, each pairing a predefined Guid and internal name
 * with an optional base kind, built when the type is initialized. Lookups go through a private
 * list, either by Guid or by base kind: Get returns the matching entry or throws
 * ArgumentOutOfRangeException, while ContainsKey answers the same question without throwing, so a
 * caller unsure whether a key exists can test first. CustomEventAPI is a shortcut to the one entry
 * that has no base kind and can therefore only be reached by its Guid.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The list of the known Integration Kinds that should be added to the database when start up
    /// </summary>
    /// <remarks>
    /// We use a second list besides the base kind since we need predefined GUIDs for the Integration Kinds, which 
    /// don't exist yet at the time of this writing. These GUIDs are not hard required but they are recommended for Integration Kinds
    /// that should be always present in ASCOM Unite. All User defined integration kinds should ideally be created manually by defining
    /// their own Guid. If that is not possible the id should still be created under Custom Event API.
    /// </remarks>
    public static class KnownIntegrationKinds
    {
        /// <summary>
        /// Every entry has a distinct Id and, apart from the CustomEventAPI entry whose BaseKind is
        /// null, a distinct BaseKind; the lookups use SingleOrDefault, so adding a duplicate Id or
        /// base kind would make them throw InvalidOperationException instead of returning an entry.
        /// </summary>
        private static readonly IList<IntegrationKindExtendedDataContract> IntegrationKinds = 
            new List<IntegrationKindExtendedDataContract>
        {
            new IntegrationKindExtendedDataContract 
            {
                // The "None" entry uses Guid.Empty, so Get(Guid.Empty) and
                // Get(IntegrationKindDataContract.None) both return it rather than throwing.
                Id = Guid.Empty,
                Name = "None",
                BaseKind = IntegrationKindDataContract.None
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("223e3d7f-8b66-46ef-ac92-cd8c83755c17"),
                Name = "AssignAdapterIntegration",
                BaseKind = IntegrationKindDataContract.AssignAdapterIntegration
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("29fa0bb3-0cfa-48db-81f0-b63ab3194a6b"),
                Name = "CustomConnect",
                BaseKind = IntegrationKindDataContract.CustomConnect
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("9c6d1063-9c70-4c76-97b9-2a86941a09c4"),
                Name = "CustomEventAPI",
                BaseKind = null
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("2f827942-dfdb-4b3e-874e-86130d392101"),
                Name = "EHR",
                BaseKind = IntegrationKindDataContract.EHR
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("503596cb-88d2-4cff-9c7b-26f471ccf00b"),
                Name = "GeMedical",
                BaseKind = IntegrationKindDataContract.GeMedical
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("d4065b08-18ee-4f08-90b0-ac0cd5306d4b"),
                Name = "HillRom",
                BaseKind = IntegrationKindDataContract.HillRom
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("77165655-ce33-4ab5-8ac6-a7981e1877d4"),
                Name = "InfinityGateway",
                BaseKind = IntegrationKindDataContract.InfinityGateway
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("18369131-b2e7-425f-96b3-0f78ad51ea79"),
                Name = "Mindray",
                BaseKind = IntegrationKindDataContract.Mindray
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("2b8eb6bb-dde8-4fa5-9caf-5655ab2976fc"),
                Name = "NihonKohden",
                BaseKind = IntegrationKindDataContract.NihonKohden
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("ca176d50-5e0e-4d83-8eee-4346d749acba"),
                Name = "Philips",
                BaseKind = IntegrationKindDataContract.Philips
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("8034e8d2-5f10-4ff9-aa5f-8ede153cfba6"),
                Name = "RaulandBorg",
                BaseKind = IntegrationKindDataContract.RaulandBorg
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("c2408136-0145-4411-a0cd-22e933c0f779"),
                Name = "RTLS",
                BaseKind = IntegrationKindDataContract.RTLS
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("206cf432-c970-4024-845c-f1c16a3a82a5"),
                Name = "Spacelabs",
                BaseKind = IntegrationKindDataContract.Spacelabs
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("e0dfa87c-10dd-4221-82f9-9526b645ea99"),
                Name = "TeleCare",
                BaseKind = IntegrationKindDataContract.TeleCare
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("2fed6152-f730-422d-a818-d84fd38b1c1a"),
                Name = "TeleCareConnect",
                BaseKind = IntegrationKindDataContract.TeleCareConnect
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("bf79e7d2-782b-4c48-89eb-72563c86cf9b"),
                Name = "TeleCareIntegrated",
                BaseKind = IntegrationKindDataContract.TeleCareIntegrated
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("ab4c8395-e951-4b53-a343-96ea14beb256"),
                Name = "Telligence",
                BaseKind = IntegrationKindDataContract.Telligence
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("66444ce5-207c-4da7-beea-85cf2d6bf552"),
                Name = "TelligenceTelergy",
                BaseKind = IntegrationKindDataContract.TelligenceTelergy
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("cd225b6e-7cf2-46fe-b433-000cdd805df9"),
                Name = "Tyco",
                BaseKind = IntegrationKindDataContract.Tyco
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("175b7494-c6ff-4d99-b7ab-de6e4ade7f11"),
                Name = "TycoIntegrated",
                BaseKind = IntegrationKindDataContract.TycoIntegrated
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("d9c90687-ffc4-421d-a7a4-8e183222688a"),
                Name = "UMS",
                BaseKind = IntegrationKindDataContract.UMS
            },
            new IntegrationKindExtendedDataContract 
            {
                Id = new Guid("5d5e477e-2489-4163-a293-ea6c84709bed"),
                Name = "Xprezznet",
                BaseKind = IntegrationKindDataContract.Xprezznet
            }
        };

        /// <summary>
        /// Looked up anew on every access; this Guid must stay identical to the CustomEventAPI
        /// entry's Id, or reading the property throws ArgumentOutOfRangeException.
        /// </summary>
        public static IntegrationKindExtendedDataContract CustomEventAPI => Get(new Guid("9c6d1063-9c70-4c76-97b9-2a86941a09c4"));

        /// <summary>
        /// Returns the shared instance held in the list, not a copy, so changing its properties
        /// alters what every later lookup returns.
        /// </summary>
        public static IntegrationKindExtendedDataContract Get(Guid id)
        {
            // Ids are compared with the Guid == operator rather than the contract's Id-based
            // Equals override; the throw expression after ?? turns a miss into
            // ArgumentOutOfRangeException whose message contains the id.
            return IntegrationKinds.SingleOrDefault(k => k.Id == id) ??
                throw new ArgumentOutOfRangeException(nameof(id), $"No known integration kind with ID {id}");
        }

        /// <summary>
        /// Maps a base kind to its extended entry, for example IntegrationKindDataContract.EHR to
        /// the entry named "EHR".
        /// </summary>
        public static IntegrationKindExtendedDataContract Get(IntegrationKindDataContract baseKind)
        {
            // BaseKind is nullable and the comparison is lifted, so the CustomEventAPI entry with
            // a null BaseKind never matches; a base kind value not present in the list throws
            // ArgumentOutOfRangeException.
            return IntegrationKinds.SingleOrDefault(k => k.BaseKind == baseKind) ??
                throw new ArgumentOutOfRangeException(nameof(baseKind), $"No known integration kind with base kind {baseKind}");
        }

        /// <summary>
        /// Applies the same Id test as Get(Guid) but returns false instead of throwing, so it can
        /// guard a Get call.
        /// </summary>
        public static bool ContainsKey(Guid id)
        {
            // Any stops at the first match and does not detect duplicates, unlike the
            // SingleOrDefault in Get.
            return IntegrationKinds.Any(k => k.Id == id);
        }

        /// <summary>
        /// Returns false for any base kind not listed; like Get(IntegrationKindDataContract), it
        /// can never reach the CustomEventAPI entry.
        /// </summary>
        public static bool ContainsKey(IntegrationKindDataContract baseKind)
        {
            return IntegrationKinds.Any(k => k.BaseKind == baseKind);
        }
    }
}

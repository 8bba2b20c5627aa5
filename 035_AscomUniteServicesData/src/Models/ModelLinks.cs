using System;
using Ascom.Unite.Services.ProtoBufExtensions;
using Ascom.Unite.Services.Data.ProtoModels;
using Ascom.Unite.Services.Data.Definitions;
using Ascom.Unite.Services.Data.EntityFramework;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Definitions.Entities;
using Ascom.Unite.Services.DataContracts.Enums.Exceptions;
using Ascom.Unite.Services.DataContracts.ModuleLinks;
using Ascom.Unite.Services.DataContracts.Utilities;

namespace Ascom.Unite.Services.Data.Models {
    /// <summary>
    /// Integer-keyed data-link extension; the GUID-keyed counterpart is IDataLinkGuidExtension.
    /// </summary>
    internal interface IDataLinkExtension {
        int Id { get; set; }
    }

    /// <summary>
    /// Same contract as IDataLinkExtension, but with a GUID identifier.
    /// </summary>
    internal interface IDataLinkGuidExtension {
        Guid Id { get; set; }
    }
}

/*
 * Declares two interfaces, visible only within this assembly, that expose a read-write Id typed
 * int or Guid.
 */
using System;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Models {
    internal interface IDataLinkExtension {
        int Id { get; set; }
    }

    internal interface IDataLinkGuidExtension {
        Guid Id { get; set; }
    }
}

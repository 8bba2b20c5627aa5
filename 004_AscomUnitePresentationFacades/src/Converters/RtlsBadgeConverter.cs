using System;
using System.Linq;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.RtlsBadgeModel"/> and <see cref="DataContracts.RtlsBadgeDataContract"/>.
/// </summary>
public static class RtlsBadgeConverter
{
  /// <summary>
  /// Converts from <see cref="DataContracts.RtlsBadgeDataContract"/> to <see cref="RtlsBadgeModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.RtlsBadgeModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.RtlsBadgeModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.RtlsBadgeModel Convert(
    this DataContracts.RtlsBadgeDataContract dataContract)
  {
    // A null contract yields a null model, so callers can pass optional badges without checking
    // first.
    if (dataContract is null) return null;

    // Mapped by hand rather than through the mapper; each nested object is converted only when
    // present, and a missing one stays null.
    var newModel = new Ascom.Unite.Presentation.Facades.Models.RtlsBadgeModel
    {
      Id = dataContract.Id,
      Timestamp = dataContract.Timestamp,
      User = dataContract.User != null ? dataContract.User.Convert() : null,
      Organization = dataContract.Organization != null ? dataContract.Organization.Convert() : null,
      BadgeId = dataContract.BadgeId,
      BadgeType = dataContract.BadgeType.ToBadgeTypeModel(),
      Site = dataContract.Site != null ? dataContract.Site.Convert() : null
    };

    return newModel;
  }

  /// <summary>
  /// Turns the integer badge type into a model that keeps the raw Id alongside display text; for
  /// example 1 gives Id 1 with "Card Badge", and 7 gives Id 7 with "Unknown Badge Type".
  /// </summary>
  public static Ascom.Unite.Presentation.Facades.Models.BadgeTypeModel ToBadgeTypeModel(this int badgeType)
  {
    var badgeTypeModel = new Ascom.Unite.Presentation.Facades.Models.BadgeTypeModel();
    // The original number is kept even for unknown values, so the reverse conversion writes back
    // exactly what came in.
    badgeTypeModel.Id = badgeType;
    switch (badgeType)
    {
      case 0: 
        badgeTypeModel.Text = "RTLS Badge"; 
        break;
      case 1:  
        badgeTypeModel.Text = "Card Badge";
        break;
      // Any value other than 0 or 1 falls here instead of throwing.
      default: 
        badgeTypeModel.Text = "Unknown Badge Type";
        break;
    }
    return badgeTypeModel;
  }

  /// <summary>
  /// Converts from <see cref="RtlsBadgeModel"/> to <see cref="DataContracts.RtlsBadgeDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="RtlsBadgeModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.RtlsBadgeDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.RtlsBadgeDataContract Convert(
    this Model.RtlsBadgeModel model)
  {
    // A null model yields a null contract, mirroring the forward conversion.
    if (model is null) return null;

    // BadgeType is written back from the model's Id, so its display text plays no part in what is
    // sent.
    var newDtc = new Ascom.Unite.Services.DataContracts.RtlsBadgeDataContract
    {
      Id = model.Id,
      Timestamp = model.Timestamp,
      User = model.User != null ? model.User.Convert() : null,
      Organization = model.Organization != null ? model.Organization.Convert() : null,
      BadgeId = model.BadgeId,
      BadgeType = model.BadgeType.Id,
      Site =  model.Site != null ? model.Site.Convert() : null
    };
    
    return newDtc;
  }
}

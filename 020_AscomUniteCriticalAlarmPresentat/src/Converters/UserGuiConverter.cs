/*
 * Converts user facade models into UserGuiModel objects and back. Names and initials fall back to
 * empty strings, and Title is the competence-title abbreviation only when that is non-blank. Both
 * Convert and Project first run the user through ProtectUniteView46, which empties
 * SharedDeviceAddresses in place when device-less assignments are off. They then keep the source
 * as OriginalModel and finish with ResfreshCurrentObjects. The reverse Convert carries only the
 * Id.
 */
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Converters
{
  public static class UserGuiConverter
  {
    public static UserGuiModel Convert(this UserModel userModel)
    {
      var title = string.Empty;

      // Example: an abbreviation of "  " is whitespace, so Title stays empty rather than blank.
      if (userModel.CompetenceTitle != null && !string.IsNullOrWhiteSpace(userModel.CompetenceTitle.Abbreviation))
      {
        title = userModel.CompetenceTitle.Abbreviation;
      }


      userModel.ProtectUniteView46();
      var userGuiModel = new UserGuiModel
      {
        Id = userModel.Id,
        FirstName = userModel.FirstName ?? string.Empty,
        LastName = userModel.LastName ?? string.Empty,
        Initials = userModel.Initials ?? string.Empty,
        Title = title,
        ImageUri = userModel.ImageUri,

        CallId = userModel.CallId,
        DeviceAddress = userModel.MainDeviceAddress?.Convert(),
        OriginalModel = userModel
      };

      userGuiModel.ResfreshCurrentObjects();

      return userGuiModel;
    }

    /// <summary>
    /// Only Id is carried back; every other field of the returned model keeps its default value.
    /// </summary>
    public static UserModel Convert(this UserGuiModel userGuiModel)
    {
      return new UserModel
      {
        Id = userGuiModel.Id,
      };
    }

    public static void Project(this UserModel source, UserGuiModel target)
    {
      source.ProtectUniteView46();

      var title = string.Empty;

      if (source.CompetenceTitle != null && !string.IsNullOrWhiteSpace(source.CompetenceTitle.Abbreviation))
      {
        title = source.CompetenceTitle.Abbreviation;
      }

      target.FirstName = source.FirstName ?? string.Empty;
      target.LastName = source.LastName ?? string.Empty;
      target.Initials = source.Initials ?? string.Empty;
      target.Title = title;
      target.ImageUri = source.ImageUri;

      target.CallId = source.CallId;
      // Unlike Convert, which uses MainDeviceAddress, Project takes the first entry of
      // DeviceAddresses; a null or empty list gives a null DeviceAddress.
      target.DeviceAddress = source.DeviceAddresses.NullAsEmpty().FirstOrDefault()?.Convert();
      target.OriginalModel = source;
      target.ResfreshCurrentObjects();
    }

  }
}

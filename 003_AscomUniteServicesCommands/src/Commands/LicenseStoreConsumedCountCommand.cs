/*
 * Describes a request to store a consumed license count for a software type and license key,
 * optionally for a site. Validate checks only the two strings, each on its own, so both errors can
 * appear together. Count, SkipAssert and SiteId are passed through unchecked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
   public class LicenseStoreConsumedCountCommand : Command
   {
      [DataMember]
      public string SoftwareType { get; set; }

      [DataMember]
      public string LicenseKey { get; set; }

      [DataMember]
      public int Count { get; set; }

      [DataMember]
      public bool SkipAssert { get; set; }

      [DataMember]
      public int? SiteId { get; set; }

      public override bool Validate()
      {
         Errors = new Dictionary<string, string>();

         if (string.IsNullOrEmpty(SoftwareType))
         {
            Errors.Add("SoftwareType", "SoftwareType must be specified");
         }

         if (string.IsNullOrEmpty(LicenseKey))
         {
            Errors.Add("LicenseKey", "LicenseKey must be specified");
         }

         return !Errors.Any();
      }
   }
}

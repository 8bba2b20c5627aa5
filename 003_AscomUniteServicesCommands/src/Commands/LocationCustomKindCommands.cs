/*
 * Holds the add, update and delete requests for a custom location kind. Add checks the name,
 * Update adds an id and a Timestamp byte array and builds on Add's checks, and Delete needs only a
 * positive id.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
   [DataContract]
   public class LocationCustomKindAddCommand : Command
   {
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public LocationKind Kind { get; set; }

      [DataMember]
      public string ExternalIdentifier { get; set; }

      public override string ToString() => this.Kind + " " + this.Name;

      public override bool Validate()
      {
         Errors = new System.Collections.Generic.Dictionary<string, string>();

         if (string.IsNullOrEmpty(Name))
         {
            Errors.Add(nameof(this.Name), "Name must be specified");
         }

         // Null and empty names are caught above, and that check and this one can never both fire,
         // so the Name key is added at most once. A 41 character name fails here.
         if (this.Name != null && this.Name.Length > 40)
         {
            Errors.Add(nameof(Name), "Name must not be longer than 40 characters");
         }

         return !Errors.Any();
      }
   }



   [DataContract]
   public class LocationCustomKindUpdateCommand : LocationCustomKindAddCommand
   {
      [DataMember]
      public int Id { get; set; }

      [DataMember]
      public byte[] Timestamp { get; set; }

      public override string ToString() => Name;

      public override bool Validate()
      {
         // This call must run first, because the base method replaces Errors with a new map and
         // any error added before it would be lost. Its result is ignored, since Errors is read
         // again below.
         base.Validate();
         if (Id <= 0)
         {
            Errors.Add(nameof(Id), "Location custom kind id must be specified");
         }

         // A missing or zero length timestamp fails.
         if (this.Timestamp == null ||
             this.Timestamp.Length == 0)
         {
            this.Errors.Add(nameof(this.Timestamp), "Timestamp must be specified");
         }

         return !Errors.Any();
      }
   }



   [DataContract]
   public class LocationCustomKindDeleteCommand : Command
   {
      public LocationCustomKindDeleteCommand(int id) => this.Id = id;

      [DataMember]
      public int Id { get; set; }

      public override string ToString() => this.Id.ToString();

      public override bool Validate()
      {
         Errors = new System.Collections.Generic.Dictionary<string, string>();

         if (Id <= 0)
         {
            Errors.Add(nameof(Id), "Location custom kind id must be specified");
         }

         return !Errors.Any();
      }
   }
}

/*
 * Adds or updates a settings category. The DataAnnotations attributes mark the same rules that
 * Validate checks by hand: a non-empty application id, a CategoryKey of 1-128 characters and a
 * non-empty Header. Level, Hidden, SortOrder, Description, Visibility and the two parent fields
 * pass through unchecked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
    [DataContract]
    public class ApplicationSettingCategoryAddOrUpdateCommand : Command
    {
        [DataMember][Required]
        public Guid ApplicationIdentifier { get; set; }
        [DataMember]
        [StringLength(128, ErrorMessage = "CategoryKey must be between 1 and 128 characters", MinimumLength = 1)]
        public string CategoryKey { get; set; }
        [DataMember]
        public ApplicationSettingCategoryLevelEnum Level { get; set; }
        [DataMember]
        public bool Hidden { get; set; }
        [DataMember]
        public int SortOrder { get; set; }
        [DataMember][Required]
        public string Header { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Visibility { get; set; }
        [DataMember]
        public string ParentCategoryKey { get; set; }
        [DataMember]
        public bool ChangeParentCategory { get; set; }

        public override bool Validate()
        {
            if (Errors == null)
                Errors = new Dictionary<string, string>();
            // Clearing Errors lets Validate run again on the same instance without keeping old
            // entries or adding a duplicate key.
            Errors.Clear();

            if (ApplicationIdentifier == Guid.Empty)
                Errors.Add(nameof(ApplicationIdentifier), "Value must be specified");
            if (string.IsNullOrEmpty(CategoryKey))
                Errors.Add(nameof(CategoryKey), "Value must be specified");
            if (CategoryKey != null && CategoryKey.Length > 128)
                Errors.Add(nameof(CategoryKey), "Value must be 1-128 characters");

            // An empty Header fails the same way as a null one.
            if (string.IsNullOrEmpty(Header))
                Errors.Add(nameof(Header), "Value must be specified");

            return !Errors.Any();
        }

        public override string ToString()
        {
            // A null CategoryKey or Header becomes empty text here, so a command with neither set
            // prints a single space.
            return CategoryKey + " " + Header;
        }
    }
}

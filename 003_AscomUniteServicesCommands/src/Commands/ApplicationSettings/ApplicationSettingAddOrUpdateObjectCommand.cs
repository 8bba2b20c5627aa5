/*
 * Carries a whole object to add or update under one category of an application. Validate checks
 * that the application id is set, that the category key is 1-128 characters and that the object is
 * non-null, and it reports each failure in Errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
    [DataContract]
    public class ApplicationSettingAddOrUpdateObjectCommand : Command
    {
        public ApplicationSettingAddOrUpdateObjectCommand()
        { }

        public ApplicationSettingAddOrUpdateObjectCommand(Guid applicationIdentifier, string categoryKey, object @object)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            Object = @object;
        }

        [DataMember][Required]
        public Guid ApplicationIdentifier { get; set; }
        [DataMember]
        public string CategoryKey { get; set; }
        [DataMember]
        public object Object { get; set; }
        
        public override bool Validate()
        {
            // Clearing Errors lets a repeated call start fresh, without adding a key that is
            // already present.
            if (Errors == null) Errors = new Dictionary<string, string>();
            Errors.Clear();

            if (ApplicationIdentifier == Guid.Empty)
                Errors.Add(nameof(ApplicationIdentifier), "Value must be specified");

            // A null or empty key gets only the "must be specified" error. The length check is
            // guarded against null and an empty key cannot exceed 128, so the two errors never
            // both fire.
            if (string.IsNullOrEmpty(CategoryKey))
                Errors.Add(nameof(CategoryKey), "Value must be specified");
            if (CategoryKey != null && CategoryKey.Length > 128)
                Errors.Add(nameof(CategoryKey), "Value must be 1-128 characters");

            if (Object == null)
                Errors.Add("Object", "Object must be specified.");

            return !Errors.Any();
        }

        /// <summary>
        /// Only the category key is shown; the object's contents stay out of the string.
        /// </summary>
        public override string ToString()
        {
            return $"{CategoryKey}";
        }
    }
}

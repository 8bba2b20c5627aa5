using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetUserImageCommand: Command
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[]? Image { get; set; }

        /// <summary>
        /// Private and without DataMember, so this is never serialized and is not set anywhere in
        /// this class.
        /// </summary>
        private string? Url { get; set; }

        /// <summary>Async synced avatar URL of last seen avatar</summary>
        [DataMember]
        public string? LastSyncedAvatarUrl { get; set; }

        /// <summary>
        /// Api v2 specific
        /// </summary>
        [DataMember]
        public UserAvatar Avatar { get; set; }

        /// <inheritdoc />
        public override bool Validate()
        {
            // Errors is rebuilt on every call, so messages from an earlier Validate call never
            // carry over.
            Errors = new Dictionary<string, string>();

            // A null image and a zero-length image both count as no image.
            if (Image == null || Image.Length == 0)
            {
                if (Avatar == UserAvatar.NotSet)
                {
                    Errors.Add(nameof(Image) + "&" + nameof(Avatar), "Image or avatar must be specified");
                }
            }

            // Here an empty array still counts as an image: Image = new byte[0] together with an
            // avatar fails, although an empty image alone is treated as missing. Anon is the default
            // that an image sent without an avatar arrives with, so it counts as no avatar here.
            if (Image != null && Avatar != UserAvatar.NotSet && Avatar != UserAvatar.Anon)
            {
                Errors.Add(nameof(Image) + "&" + nameof(Avatar), "Cannot specify both image and avatar");
            }

            // The limit is 51200 bytes; exactly 50 * 1024 bytes passes.
            if (Image != null && Image.Length > 50 * 1024)
            {
                Errors.Add(nameof(Image), "Image cannot be larger than 50Kb");
            }

            return !Errors.Any();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetType().Name;
        }

        /// <summary>
        /// The values are explicit, so reordering members does not change what is sent.
        /// </summary>
        [DataContract]
        public enum UserAvatar
        {
            [EnumMember]
            Anon = 0,

            [EnumMember]
            Headnurse_female = 1,

            [EnumMember]
            Headnurse_male = 2,

            [EnumMember]
            Nurse_female = 3,

            [EnumMember]
            Nurse_male = 4,

            [EnumMember]
            Staff_female = 5,

            [EnumMember]
            Staff_male = 6,

            /// <summary>
            /// NotSet has no EnumMember, unlike the others, and is the value Validate treats as no
            /// avatar chosen; the default value 0 is Anon, so a caller who leaves Avatar unset has
            /// chosen Anon, unless an image is sent, which Validate then takes alone.
            /// </summary>
            NotSet = 7
        }
    }
}

/*
 * Carries a license file as raw bytes. Validate accepts only sizes from 100 to 1,000,000 bytes
 * inclusive: a 99 byte file is too small and a 1,000,001 byte file is too large. The else-if keeps
 * the result to one error at most.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    public class LicenseImportCommand : Command
    {
        [DataMember]
        public byte[] LicenseFileData { get; set; }



        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (LicenseFileData.Length < 100)
            {
                Errors.Add("LicenseFileData", "size is too small");
            }
            else if (LicenseFileData.Length > 1000000)
            {
                Errors.Add("LicenseFileData", "size is too large");
            }

            return !Errors.Any();
        }
    }
}

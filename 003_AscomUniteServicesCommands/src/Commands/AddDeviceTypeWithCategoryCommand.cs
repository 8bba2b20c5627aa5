/*
 * Describes a request to add a device type tied to a category, sent as a data contract so that
 * each marked property is serialized. Validate rebuilds Errors from scratch and checks the name,
 * the category and the device type separately, so one call can report all three problems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddDeviceTypeWithCategoryCommand : Command
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsShared { get; set; }

        [DataMember]
        public int ShareKind { get; set; }

        [DataMember]
        public bool IsInformational { get; set; }

        [DataMember]
        public int CategoryId { get; set; }

        [DataMember]
        public System.Guid DeviceTypeId { get; set; }

        public AddDeviceTypeWithCategoryCommand()
        {}

        /// <summary>
        /// Sets only four of the six members. ShareKind and IsInformational keep their defaults of
        /// 0 and false unless they are assigned later.
        /// </summary>
        public AddDeviceTypeWithCategoryCommand(string name, System.Guid deviceType, int category, bool isShared)
        {
            Name = name;
            DeviceTypeId = deviceType;
            CategoryId = category;
            IsShared = isShared;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(Name))
            {
                Errors.Add(nameof(Name), "Cannot be empty");
            }

            // A zero or negative id fails, and the error goes under the key "Category" rather than
            // the property name.
            if (CategoryId <= 0)
            {
                Errors.Add("Category", "Cannot be empty");
            }

            if (DeviceTypeId == System.Guid.Empty)
            {
                Errors.Add("DeviceType", "A device type with category must have a category with a valid id");
            }

            return !Errors.Any();
        }

        /// <summary>
        /// Yields text such as { Name: Pager, Category: 3, DeviceType: &lt;guid&gt; }.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder(
                    "{ " + string.Format("Name: {0}, Category: {1}, DeviceType: {2}", Name, CategoryId, DeviceTypeId) + " }")
               .ToString();
        }
    }
}

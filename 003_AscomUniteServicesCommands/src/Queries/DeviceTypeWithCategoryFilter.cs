/*
 * Holds optional device type and category criteria as serialized sequences and flags that stay
 * null when not given. Two constructors fill it. One wraps single values into one-element arrays.
 * The other stores the caller's sequences as they are. ToString writes only the criteria that are
 * present, one per line after an opening brace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceTypeWithCategoryFilter
    {
        /// <summary>
        /// Gets or sets Ids.
        /// Either one Id or a range of Ids
        /// </summary>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// Gets or sets CategoryNames.
        /// Either one CategoryName or a range of CategoryNames
        /// </summary>
        [DataMember]
        public IEnumerable<string> Names { get; set; }
        
        /// <summary>
        /// Gets or sets CategoryIds.
        /// Either one CategoryId or a range of CategoryIds
        /// </summary>
        [DataMember]
        public IEnumerable<int> CategoryIds { get; set; }
        
        /// <summary>
        /// Gets or sets DeviceTypeIds.
        /// Either one DeviceTypeId or a range of DeviceTypeIds
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> DeviceTypeIds { get; set; }

        [DataMember]
        public bool? IsShared { get; set; }

        [DataMember]
        public bool? IsInformational { get; set; }

        [DataMember]
        public DeviceShareKindContract? ShareKind { get; set; }

        /// <summary>
        /// Leaves every criterion null, including ShareKind and IsInformational.
        /// </summary>
        public DeviceTypeWithCategoryFilter() { }

        /// <summary>
        /// Each non-null argument becomes a one-element array, while a null argument leaves its
        /// criterion null rather than empty, so absent stays distinguishable from empty. ShareKind
        /// and IsInformational are not set here.
        /// </summary>
        public DeviceTypeWithCategoryFilter(int? id = null, string name = null, int? categoryId = null, Guid? deviceTypeId = null, bool? isShared = null)
        {
            Ids = id == null ? null : new[] { id.Value };

            Names = name == null
                        ? null
                        : new[] { name };

            CategoryIds = categoryId == null ? null : new[] { categoryId.Value };

            DeviceTypeIds = deviceTypeId == null ? null : new[] { deviceTypeId.Value };

            IsShared = isShared;
        }

        /// <summary>
        /// Assigns the given sequences by reference without copying, so later changes to a caller's
        /// list are visible through the filter.
        /// </summary>
        public DeviceTypeWithCategoryFilter(IEnumerable<int> ids = null, IEnumerable<string> names = null, IEnumerable<int> categoryIds = null, IEnumerable<Guid> deviceTypeIds = null, bool? isShared = null)
        {
            Ids = ids;
            
            Names = names;

            CategoryIds = categoryIds;

            DeviceTypeIds = deviceTypeIds;

            IsShared = isShared;
        }

        /// <summary>
        /// Unlike DeviceTypeFilter, no closing brace is appended. IsShared prints as True or False
        /// and ShareKind through the enum's ToString. Example: Ids {3, 4} with IsShared true give
        /// "{ Ids: 3,4", newline, "IsShared: True", newline.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("{ ");

            if (Ids != null && Ids.Any())
            { sb.AppendLine("Ids: " + string.Join(",", Ids)); }

            if (Names != null && Names.Any())
            { sb.AppendLine("Names: " + string.Join(",", Names)); }

            if (CategoryIds != null && CategoryIds.Any())
            { sb.AppendLine("Category ids: " + string.Join(",", CategoryIds)); }

            if (DeviceTypeIds != null && DeviceTypeIds.Any())
            { sb.AppendLine("DeviceType ids: " + string.Join(",", DeviceTypeIds)); }

            if (IsShared.HasValue)
            { sb.AppendLine($"IsShared: {IsShared}"); }

            if (ShareKind.HasValue)
            { sb.AppendLine($"{nameof(ShareKind)}: {ShareKind.Value}"); }

            return sb.ToString();
        }
    }
}

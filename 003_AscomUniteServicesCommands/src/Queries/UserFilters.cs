/*
 * Defines the two filter contracts that user queries carry: UserContactFilter, used by
 * UserContactQuery, and UserFilter, used by UserQuery and its derived queries. Both pair value
 * lists (ids, names, titles, numbers, unit and department data) with boolean flags named for
 * starts-with or ends-with matching on the list beside them. UserFilter adds call ids and lists of
 * user names, SidAds, employee ids, module, device, organization, access right group, address and
 * service data. Any list may be null. Each ToString writes one line per non-empty list inside
 * braces and marks the lists whose flag is set, so a filter can be read back as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter criteria for user contacts. Every list defaults to null, and a null or empty list is
    /// left out of ToString.
    /// </summary>
    [DataContract]
    public class UserContactFilter
    {
        public UserContactFilter()
        {
        }

        /// <summary>
        /// Copies the ids into a new list, so later changes to the caller's array do not reach the
        /// filter. Passing no arguments binds to the parameterless constructor instead and leaves
        /// Ids null.
        /// </summary>
        public UserContactFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        /// <summary>
        /// When true, ToString labels FirstNames as "starts with". The flag shows up only if
        /// FirstNames has entries.
        /// </summary>
        [DataMember]
        public bool FirstNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> FirstNames { get; set; }

        /// <summary>
        /// FirstOrLastNameStartsWith and FirstOrLastNames are serialized but not written by
        /// ToString.
        /// </summary>
        [DataMember]
        public bool FirstOrLastNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> FirstOrLastNames { get; set; }

        [DataMember]
        public bool LastNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> LastNames { get; set; }

        [DataMember]
        public IEnumerable<string> Initials { get; set; }

        /// <summary>
        /// NumberEndsWith is serialized, but ToString prints Numbers without an "ends with" label
        /// whatever its value.
        /// </summary>
        [DataMember]
        public bool NumberEndsWith { get; set; }

        [DataMember]
        public IEnumerable<string> Numbers { get; set; }

        [DataMember]
        public bool MiddleNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> MiddleNames { get; set; }

        [DataMember]
        public bool CompetenceTitleStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> CompetenceTitles { get; set; }

        /// <summary>
        /// UnitIds, and further down DepartmentIds and every AssignedUnit and AssignedRole member,
        /// are serialized but left out of ToString.
        /// </summary>
        [DataMember]
        public IEnumerable<int> UnitIds { get; set; }

        [DataMember]
        public bool UnitNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> UnitNames { get; set; }

        [DataMember]
        public IEnumerable<int> DepartmentIds { get; set; }

        [DataMember]
        public bool DepartmentNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> DepartmentNames { get; set; }

        [DataMember]
        public IEnumerable<int> AssignedUnitIds { get; set; }

        [DataMember]
        public bool AssignedUnitNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> AssignedUnitNames { get; set; }

        [DataMember]
        public IEnumerable<int> AssignedRoleIds { get; set; }

        [DataMember]
        public bool AssignedRoleNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> AssignedRoleNames { get; set; }

        /// <summary>
        /// Wraps the entries from the protected overload in braces. The opening brace has no line
        /// break, so the first entry shares its line. For example, Ids {3, 5} and LastNames {"Sm"}
        /// with LastNameStartsWith give "{Ids : 3,5", "LastNames starts with : Sm" and "}" on three
        /// lines, and a filter with nothing set gives "{}".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            ToString(sb);
            sb.AppendLine("}");
            return sb.ToString();
        }

        /// <summary>
        /// Appends one line per populated list in a fixed order (ids, first, middle and last names,
        /// competence titles, unit and department names, initials, numbers), each as "Label : a,b".
        /// A list that is null or has no items is skipped, and nothing is written for it. Being
        /// protected, it lets a derived type add these lines inside its own output.
        /// </summary>
        protected void ToString(StringBuilder sb)
        {
            if (Ids != null && Ids.Any())
            {
                sb.AppendLine("Ids : " + string.Join(",", Ids));
            }

            if (FirstNames != null && FirstNames.Any())
            {
                // The text is the same either way apart from the label. FirstNames {"Jo","Al"}
                // prints "FirstNames starts with : Jo,Al" when the flag is set and "FirstNames :
                // Jo,Al" otherwise, and the blocks below repeat this pattern for their own flag.
                sb.AppendLine(FirstNameStartsWith ? "FirstNames starts with : " + string.Join(",", FirstNames) : "FirstNames : " + string.Join(",", FirstNames));
            }

            if (MiddleNames != null && MiddleNames.Any())
            {
                sb.AppendLine(MiddleNameStartsWith ? "MiddleNames starts with : " + string.Join(",", MiddleNames) : "MiddleNames : " + string.Join(",", MiddleNames));
            }

            if (LastNames != null && LastNames.Any())
            {
                sb.AppendLine(LastNameStartsWith ? "LastNames starts with : " + string.Join(",", LastNames) : "LastNames : " + string.Join(",", LastNames));
            }

            if (CompetenceTitles != null && CompetenceTitles.Any())
            {
                sb.AppendLine(CompetenceTitleStartsWith ? "CompetenceTitles starts with : " + string.Join(",", CompetenceTitles) : "CompetenceTitles : " + string.Join(",", CompetenceTitles));
            }

            if (UnitNames != null && UnitNames.Any())
            {
                sb.AppendLine(UnitNameStartsWith ? "UnitNames starts with : " + string.Join(",", UnitNames) : "UnitNames : " + string.Join(",", UnitNames));
            }

            if (DepartmentNames != null && DepartmentNames.Any())
            {
                sb.AppendLine(DepartmentNameStartsWith ? "DepartmentNames starts with : " + string.Join(",", DepartmentNames) : "DepartmentNames : " + string.Join(",", DepartmentNames));
            }

            if (Initials != null && Initials.Any())
            {
                sb.AppendLine("Initials : " + string.Join(",", Initials));
            }

            if (Numbers != null && Numbers.Any())
            {
                sb.AppendLine("Numbers : " + string.Join(",", Numbers));
            }
        }
    }

    /// <summary>
    /// Filter criteria for the UserQuery family. It has the same name, number, unit and department
    /// members as UserContactFilter but no assigned unit or role members. It adds call ids with
    /// both starts-with and ends-with flags, and lists of titles, user names, SidAds, employee ids,
    /// module, device, organization, access right group, address and service data.
    /// </summary>
    [DataContract]
    public class UserFilter
    {
        public UserFilter()
        {
        }

        /// <summary>
        /// Copies the ids into a new list; UserQuery's ids constructor builds its single filter
        /// through this one.
        /// </summary>
        public UserFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public bool FirstNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> FirstNames { get; set; }

        [DataMember]
        public bool FirstOrLastNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> FirstOrLastNames { get; set; }

        [DataMember]
        public bool LastNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> LastNames { get; set; }

        [DataMember]
        public IEnumerable<string> Initials { get; set; }

        [DataMember]
        public bool NumberEndsWith { get; set; }

        [DataMember]
        public IEnumerable<string> Numbers { get; set; }

        [DataMember]
        public bool MiddleNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> MiddleNames { get; set; }

        [DataMember]
        public bool CompetenceTitleStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> CompetenceTitles { get; set; }

        [DataMember]
        public IEnumerable<int> UnitIds { get; set; }

        [DataMember]
        public bool UnitNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> UnitNames { get; set; }

        [DataMember]
        public IEnumerable<int> DepartmentIds { get; set; }

        [DataMember]
        public bool DepartmentNameStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> DepartmentNames { get; set; }

        /// <summary>
        /// CallIdStartsWith and CallIdEndsWith may both be set, and ToString then labels CallIds as
        /// "starts or ends with".
        /// </summary>
        [DataMember]
        public bool CallIdStartsWith { get; set; }

        [DataMember]
        public bool CallIdEndsWith { get; set; }

        [DataMember]
        public IEnumerable<string> CallIds { get; set; }

        /// <summary>
        /// Builds a filter holding only a copy of the given user names, with all other lists null.
        /// The QueryByUserNames factories on the query classes wrap it in a one-filter query.
        /// </summary>
        public static UserFilter FilterByUserNames(params string[] userNames) => new UserFilter { UserNames = new List<string>(userNames) };

        [DataMember]
        public IEnumerable<string> Titles { get; set; }

        [DataMember]
        public IEnumerable<string> UserNames { get; set; }

        [DataMember]
        public IEnumerable<string> SidAds { get; set; }

        [DataMember]
        public IEnumerable<string> EmployeeIds { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }

        /// <summary>
        /// DeviceTypeIds and AccessRightGroups hold Guids, which ToString joins in the standard
        /// hyphenated Guid form.
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> DeviceTypeIds { get; set; }

        [DataMember]
        public IEnumerable<int> DeviceCategoryIds { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<Guid> AccessRightGroups { get; set; }

        [DataMember]
        public IEnumerable<string> NumberAddresses { get; set; }

        [DataMember]
        public IEnumerable<int> UusIds { get; set; }

        [DataMember]
        public IEnumerable<string> ServiceNames { get; set; }

        /// <summary>
        /// Builds the text inline, not through a shared helper. It writes the same opening lines as
        /// UserContactFilter, then one line per populated UserFilter-only list. FirstOrLastNames,
        /// UnitIds and DepartmentIds are not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");

            if (Ids != null && Ids.Any())
            {
                sb.AppendLine("Ids : " + string.Join(",", Ids));
            }

            if (FirstNames != null && FirstNames.Any())
            {
                sb.AppendLine(FirstNameStartsWith ? "FirstNames starts with : " + string.Join(",", FirstNames) : "FirstNames : " + string.Join(",", FirstNames));
            }

            if (MiddleNames != null && MiddleNames.Any())
            {
                sb.AppendLine(MiddleNameStartsWith ? "MiddleNames starts with : " + string.Join(",", MiddleNames) : "MiddleNames : " + string.Join(",", MiddleNames));
            }

            if (LastNames != null && LastNames.Any())
            {
                sb.AppendLine(LastNameStartsWith ? "LastNames starts with : " + string.Join(",", LastNames) : "LastNames : " + string.Join(",", LastNames));
            }

            if (CompetenceTitles != null && CompetenceTitles.Any())
            {
                sb.AppendLine(CompetenceTitleStartsWith ? "CompetenceTitles starts with : " + string.Join(",", CompetenceTitles) : "CompetenceTitles : " + string.Join(",", CompetenceTitles));
            }

            if (UnitNames != null && UnitNames.Any())
            {
                sb.AppendLine(UnitNameStartsWith ? "UnitNames starts with : " + string.Join(",", UnitNames) : "UnitNames : " + string.Join(",", UnitNames));
            }

            if (DepartmentNames != null && DepartmentNames.Any())
            {
                sb.AppendLine(DepartmentNameStartsWith ? "DepartmentNames starts with : " + string.Join(",", DepartmentNames) : "DepartmentNames : " + string.Join(",", DepartmentNames));
            }

            if (Initials != null && Initials.Any())
            {
                sb.AppendLine("Initials : " + string.Join(",", Initials));
            }

            if (Numbers != null && Numbers.Any())
            {
                sb.AppendLine("Numbers : " + string.Join(",", Numbers));
            }

            if (CallIds != null && CallIds.Any())
            {
                // The label is assembled in pieces so the flag wording sits between "CallIds" and
                // the values. With neither flag set, CallIds {"12","34"} prints "CallIds  :
                // 12,34", with two spaces.
                sb.Append("CallIds ");

                // Both flags are checked first; testing CallIdStartsWith alone first would hide
                // the combined case and print only "starts with".
                if (CallIdStartsWith && CallIdEndsWith)
                {
                    sb.Append("starts or ends with");
                }
                else if (CallIdStartsWith)
                {
                    sb.Append("starts with");
                }
                else if (CallIdEndsWith)
                {
                    sb.Append("ends with");
                }

                sb.AppendLine(" : " + string.Join(",", CallIds));
            }

            if (Titles != null && Titles.Any())
            {
                sb.AppendLine("Titles : " + string.Join(",", Titles));
            }

            if (UserNames != null && UserNames.Any())
            {
                sb.AppendLine("UserNames : " + string.Join(",", UserNames));
            }

            if (SidAds != null && SidAds.Any())
            {
                sb.AppendLine("SidAds : " + string.Join(",", SidAds));
            }

            if (EmployeeIds != null && EmployeeIds.Any())
            {
                sb.AppendLine("EmployeeIds : " + string.Join(",", EmployeeIds));
            }

            if (ModuleIds != null && ModuleIds.Any())
            {
                sb.AppendLine("ModuleIds : " + string.Join(",", ModuleIds));
            }

            if (DeviceTypeIds != null && DeviceTypeIds.Any())
            {
                sb.AppendLine("DeviceTypeIds : " + string.Join(",", DeviceTypeIds));
            }

            if (DeviceCategoryIds != null && DeviceCategoryIds.Any())
            {
                sb.AppendLine("DeviceCategoryIds : " + string.Join(",", DeviceCategoryIds));
            }

            if (OrganizationIds != null && OrganizationIds.Any())
            {
                sb.AppendLine("OrganizationIds : " + string.Join(",", OrganizationIds));
            }

            if (AccessRightGroups != null && AccessRightGroups.Any())
            {
                sb.AppendLine("AccessRightGroups : " + string.Join(",", AccessRightGroups));
            }

            if (NumberAddresses != null && NumberAddresses.Any())
            {
                sb.AppendLine("NumberAddresses : " + string.Join(",", NumberAddresses));
            }

            if (UusIds != null && UusIds.Any())
            {
                sb.AppendLine("UusIds : " + string.Join(",", UusIds));
            }

            if (ServiceNames != null && ServiceNames.Any())
            {
                sb.AppendLine("ServiceNames : " + string.Join(",", ServiceNames));
            }

            // The closing brace sits on its own line and ends with a line break, matching
            // UserContactFilter.ToString.
            sb.AppendLine("}");
            return sb.ToString();
        }
    }
}

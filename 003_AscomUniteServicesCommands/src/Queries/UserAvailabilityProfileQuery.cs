/*
 * Describes a paged request for user availability profiles, matched by ids or names. Each
 * convenience constructor wraps its arguments into one filter. The nullable
 * IncludeDisabledProfiles can also stay unset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries {
  [DataContract]
  public class UserAvailabilityProfileQuery : PaginatedQuery {
    public UserAvailabilityProfileQuery() { }
    /// <summary>
    /// Copies the params array into a new List, detaching it from the caller's array.
    /// </summary>
    public UserAvailabilityProfileQuery(params UserAvailabilityProfileFilter[] filters) { Filters = new List<UserAvailabilityProfileFilter>(filters); }
    public UserAvailabilityProfileQuery(params int[] ids) : this(new UserAvailabilityProfileFilter(ids)) { }
    /// <summary>
    /// Strings go to Names, so UserAvailabilityProfileQuery("a", "b") gives one filter holding two
    /// names.
    /// </summary>
    public UserAvailabilityProfileQuery(params string[] names) : this(new UserAvailabilityProfileFilter(names)) { }

    [DataMember]
    public IEnumerable<UserAvailabilityProfileFilter> Filters { get; set; }

    [DataMember]
    public bool? IncludeDisabledProfiles { get; set; }

    /// <summary>
    /// Shows the inherited paging values and only whether Filters is non-null.
    /// </summary>
    public override string ToString() {
      StringBuilder builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

      return builder.ToString();
    }
  }

  [DataContract]
  public class UserAvailabilityProfileFilter {
    public UserAvailabilityProfileFilter() { }
    public UserAvailabilityProfileFilter(params int[] ids) { this.Ids = new List<int>(ids); }
    public UserAvailabilityProfileFilter(params string[] names) { this.Names = new List<string>(names); }

    [DataMember]
    public IEnumerable<int> Ids { get; set; }
    [DataMember]
    public IEnumerable<string> Names { get; set; }
  }
}

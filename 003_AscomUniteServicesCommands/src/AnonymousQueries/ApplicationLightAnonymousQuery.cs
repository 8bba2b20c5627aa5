/*
 * Builds an anonymous query that filters applications. Each constructor wraps its arguments in one
 * ApplicationFilter and stores it as a one-element Filters sequence. That sequence is serialized
 * together with the filter's IsActive flag and its identifier list.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	[DataContract]
	public class ApplicationLightAnonymousQuery : AnonymousQuery
	{
		/// <summary>
		/// ApplicationIdentifiers stays null here, while a null isActive leaves the active state
		/// unfiltered in the request.
		/// </summary>
		public ApplicationLightAnonymousQuery(bool? isActive = null)
		{
			this.Filters = new ApplicationFilter[]
			{
				new ApplicationFilter(isActive)
			};
		}

		/// <summary>
		/// A call with only isActive binds to the first constructor, since normal form beats the
		/// params expanded form. So this constructor runs only when at least one identifier or an
		/// array is passed.
		/// </summary>
		public ApplicationLightAnonymousQuery(bool? isActive, params Guid[] applicationIdentifiers)
		{
			this.Filters = new ApplicationFilter[]
			{
				new ApplicationFilter(isActive, applicationIdentifiers)
			};
		}

		[DataMember]
		public IEnumerable<ApplicationFilter> Filters { get; set; }
	}

	[DataContract]
	public class ApplicationFilter
	{
		public ApplicationFilter(bool? isActive = null, IEnumerable<Guid> applicationIdentifiers = null)
		{
			IsActive = isActive;
			ApplicationIdentifiers = applicationIdentifiers;
		}

		[DataMember]
		public bool? IsActive { get; set; }

		[DataMember]
		public IEnumerable<Guid> ApplicationIdentifiers { get; set; }
	}
}

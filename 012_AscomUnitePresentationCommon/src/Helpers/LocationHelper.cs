/*
 * Builds location names and turns location trees into an XML string whose root is a Locations
 * element in the Unite namespace. Names come from NamingHelper: CreateSingleLevelNames gives
 * single-level names and CreateBottomLevelSuffix gives a top-level letter suffix.
 * CreateLocationTree and CreateChildLevel then recurse over a list of (kind, count) levels, and
 * each child name extends its parent's suffix. ListToXml takes a separate path through CreateLevel
 * and GetSuffix, where each level supplies its own name prefix. Every public XML method ends in
 * LocationsToXml, which recurses through LocationToXml over each node's Locations.
 */
namespace Ascom.Unite.Presentation.Common.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Linq;

	using Ascom.Unite.Presentation.Facades.Models;

	public static class LocationHelper
	{
		private static readonly XNamespace AscomUniteNamespace = "http://vendor.example/Unite";
		
		private static readonly char[] Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

		private const string Space = " ";

		public static string LocationKindToXml(
			LocationKindModel locationKind,
			int count,
			LocationKindModel parentKind,
			string parentName,
			IEnumerable<string> siblingNames)
		{
			// A Building parent is passed as "Block" because LocationKindsToXml names top-level
			// buildings "Block <suffix>", so the parent's name can match that prefix and lend its
			// suffix to the new names.
			return LocationsToXml(
				NamingHelper
					.CreateSingleLevelNames(
						locationKind.ToString(),
						count,
						parentKind == LocationKindModel.Building ? "Block" : parentKind.ToString(),
						parentName,
						siblingNames)
					.Select(name => new LocationModel { Kind = locationKind, Name = name }));
		}

		public static string LocationKindToName(
			LocationKindModel locationKind,
			LocationKindModel parentKind,
			string parentName,
			IEnumerable<string> siblingNames)
		{
			var result = NamingHelper.CreateSingleLevelNames(
							locationKind.ToString(),
							1,
							parentKind == LocationKindModel.Building ? "Block" : parentKind.ToString(),
							parentName,
							siblingNames)
						.FirstOrDefault();

			// Falls back to a text carrying a fresh GUID, so the caller never gets null.
			return result ?? "Name could not be created: " + Guid.NewGuid().ToString();
		}

		public static string LocationKindsToXml(
			LocationKindModel topLevelKind,
			IList<Tuple<LocationKindModel, int>> childLevelKinds,
			IEnumerable<string> siblingNames)
		{
			// The suffix is the first letter combination no sibling named "<topLevelName>
			// <letters>" uses, e.g. siblings "Block A" and "Block B" give "C".
			var topLevelName = topLevelKind == LocationKindModel.Building ? "Block" : topLevelKind.ToString();

			var suffix = NamingHelper.CreateBottomLevelSuffix(topLevelName, siblingNames);

			// With no child levels only the single top-level node is written, e.g. "Block C".
			if (!childLevelKinds.Any())
			{
				return LocationsToXml(
					new LocationModel[]
					{
						new LocationModel
						{
							Kind = topLevelKind,
							Name = topLevelName + Space + suffix
						}
					});
			}
			else
			{
				// Children extend the top suffix with a one-based index, e.g. "Block C" with
				// levels [(Bed, 2)] gives "Bed C:1" and "Bed C:2"; kinds other than Bed use "."
				// instead, as in "C.1", and deeper levels extend that again.
				var topLevelLocation = CreateLocationTree(topLevelKind, suffix, childLevelKinds);

				return LocationsToXml(new LocationModel[] { topLevelLocation });
			}
		}

		public static string ListToXml(IList<Tuple<LocationKindModel, int, string>> list, bool useSuffix)
		{
			// Any negative count makes the whole result an empty string rather than a partial
			// tree.
			if (list.Any(item => item.Item2 < 0))
			{
				return string.Empty;
			}
			else
			{
				return LocationsToXml(CreateLevel(list, 0, useSuffix));
			}
		}

		public static string LocationsToXml(IEnumerable<LocationModel> locations)
		{
			// XDocument.ToString omits the declaration, so it is prepended by hand when the string
			// is returned.
			var xml = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

			// The explicit xmlns attribute matches the element namespace, so the elements
			// serialize under a default namespace without a prefix.
			var locationsElement = new XElement(
										AscomUniteNamespace + nameof(LocationModel.Locations),
										new XAttribute("xmlns", AscomUniteNamespace));
			foreach (var location in locations)
			{
				locationsElement.Add(LocationToXml(location));
			}

			xml.Add(locationsElement);

			return xml.Declaration + xml.ToString();
		}

		private static XElement LocationToXml(LocationModel location)
		{
			// Each node gets all five child elements even when a value is null, which yields an
			// empty element; Kind is written as the enum name, and Children stays empty for
			// leaves.
			var result = new XElement(
				AscomUniteNamespace + "Location",
				new XElement(AscomUniteNamespace + nameof(LocationModel.Name), location.Name),
				new XElement(AscomUniteNamespace + nameof(LocationModel.Comment), location.Comment),
				new XElement(AscomUniteNamespace + nameof(LocationModel.ExternalIdentifier), location.ExternalIdentifier),
				new XElement(AscomUniteNamespace + nameof(LocationModel.Kind), location.Kind),
				new XElement(AscomUniteNamespace + "Children"));

			var children = result.Element(AscomUniteNamespace + "Children");
			foreach (var item in location.Locations)
			{
				children?.Add(LocationToXml(item));
			}

			return result;
		}

		private static LocationModel CreateLocationTree(
			LocationKindModel topLevelKind,
			string suffix,
			IList<Tuple<LocationKindModel, int>> childLevelKinds)
		{
			return new LocationModel
			{
				Kind = topLevelKind,
				Name = (topLevelKind == LocationKindModel.Building ? "Block" : topLevelKind.ToString())
						+ Space + suffix,
				Locations = CreateChildren(childLevelKinds, suffix)
			};
		}

		private static ICollection<LocationModel> CreateChildren(IList<Tuple<LocationKindModel, int>> list, string topLevelSuffix)
		{
			return CreateChildLevel(list, 0, topLevelSuffix);
		}

		private static ICollection<LocationModel> CreateChildLevel(IList<Tuple<LocationKindModel, int>> list, int level, string parentNodeSuffix)
		{
			// Past the last level null is returned, and the caller then leaves the leaf node's
			// Locations unchanged.
			if (level >= list.Count) return null;

			var result = new List<LocationModel>();

			for (var childNodeIndex = 0; childNodeIndex < list[level].Item2; childNodeIndex++)
			{
				var childNodeSuffix = AppendSuffix(list[level].Item1, parentNodeSuffix, childNodeIndex);

				var childNode = new LocationModel
				{
					Name = list[level].Item1.ToString() + Space + childNodeSuffix,
					Kind = list[level].Item1
				};

				var children = CreateChildLevel(list, level + 1, childNodeSuffix);
				if (children != null) childNode.Locations = children;

				result.Add(childNode);
			}

			return result;
		}

		/// <summary>
		/// Appends the suffix and the <paramref name="index"/> with a divider.
		/// </summary>
		/// <param name="kind">The kind group to work.</param>
		/// <param name="suffix">Optional suffix for bottom level location. E.g. "Sub-nr."</param>
		/// <param name="index">Zero based index of the item in a group.</param>
		/// <returns>Name of the location.</returns>
		private static string AppendSuffix(LocationKindModel kind, string suffix, int index)
		{
			// Bed is the only kind joined with ":"; every other kind uses ".".
			switch (kind)
			{
				case LocationKindModel.Bed:
					return suffix + ":" + (index + 1).ToString();
			}

			return suffix + "." + (index + 1).ToString();
		}

		private static IEnumerable<LocationModel> CreateLevel(
			IList<Tuple<LocationKindModel, int, string>> list,
			int level,
			bool useSuffix)
		{
			return CreateLevel(list, level, useSuffix, string.Empty);
		}

		private static ICollection<LocationModel> CreateLevel(
			IList<Tuple<LocationKindModel, int, string>> list,
			int level,
			bool useSuffix,
			string suffix)
		{
			if (level >= list.Count) return null;

			var result = new List<LocationModel>();

			for (var childNodeIndex = 0; childNodeIndex < list[level].Item2; childNodeIndex++)
			{
				var childNodeSuffix = GetSuffix(list[level].Item1, useSuffix, suffix, childNodeIndex);

				// Unlike CreateChildLevel, the name is Item3 followed directly by the suffix with
				// no space, so Item3 must carry any separator it needs.
				var childNode = new LocationModel
				{
					Name = list[level].Item3 + childNodeSuffix,
					Kind = list[level].Item1
				};

				var children = CreateLevel(list, level + 1, useSuffix, childNodeSuffix);
				if (children != null) childNode.Locations = children;

				result.Add(childNode);
			}

			return result;
		}

		private static string GetSuffix(LocationKindModel kind, bool useSuffix, string suffix, int index)
		{
			// Without suffixes every level restarts at 1 and ignores the parent, e.g. prefix "Bed
			// " gives "Bed 1" and "Bed 2" under each parent.
			if (!useSuffix)
			{
				return (index + 1).ToString(CultureInfo.InvariantCulture);
			}

			switch (kind)
			{
				// A building's letter ignores the parent suffix and wraps every 26, e.g. index 27
				// gives "B".
				case LocationKindModel.Building:
					return Alphabet[index % Alphabet.Length].ToString(CultureInfo.InvariantCulture);
				// Beds join with ":" and other kinds join with no separator, e.g. parent suffix
				// "A" gives "A:1" for a bed and "A1" otherwise.
				case LocationKindModel.Bed:
					return suffix + ":" + (index + 1).ToString();
				default:
					return suffix + (index + 1).ToString();
			}
		}
	}
}

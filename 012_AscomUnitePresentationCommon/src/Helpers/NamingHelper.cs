/*
 * Generates unique location names from the suffixes of existing sibling names. For letter
 * suffixes, GetSuffixGroups groups the siblings' all-letter suffixes by length, and
 * GenerateSuffixes lists every combination of a length in order so the first one no sibling uses
 * can be picked. CreateSingleLevelNames instead finds numbered siblings and fills gaps in their
 * numbering, or numbers under the parent's suffix when there are none.
 * CreateSingleLevelCustomNames appends a counter to a given name.
 */
namespace Ascom.Unite.Presentation.Common.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;

	internal class NamingHelper
	{
		private static readonly char[] Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

		private const string Space = " ";
		private const string Bed = "Bed";

		public static string CreateBottomLevelSuffix(string name, IEnumerable<string> siblingNames)
		{
			var groups = GetSuffixGroups(name, siblingNames).ToList();

			string suffix = null;

			// Lengths are tried in order; a length no sibling uses yields its first combination,
			// otherwise the first unused one is taken, e.g. with all 26 letters taken and no
			// two-letter siblings the result is "AA".
			for (var length = 1; length <= 4; length++)
			{
				var group = groups.FirstOrDefault(item => item.Key == length);
				if (group == null)
				{
					suffix = GenerateFirstSuffix(length);
					break;
				}

				suffix = GenerateSuffixes(length)
							.Except(group, StringComparer.InvariantCultureIgnoreCase)
							.FirstOrDefault();

				if (suffix != null) break;
			}

			return suffix;
		}

		public static IEnumerable<string> CreateBottomLevelSuffixes(string name, int count, IEnumerable<string> siblingNames)
		{
			var groups = GetSuffixGroups(name, siblingNames).ToList();
			var result = new List<string>();

			// Unused suffixes are collected across lengths until count is reached, e.g. with A to
			// Y taken and count 3 the result is "Z", "AA", "BA".
			for (var length = 1; length <= 4; length++)
			{
				var group = groups.FirstOrDefault(item => item.Key == length);
				if (group == null)
				{
					result.AddRange(GenerateFirstSuffixes(count, length));
					break;
				}

				var suffixes = GenerateSuffixes(length);

				result.AddRange(suffixes
					.Except(group, StringComparer.InvariantCultureIgnoreCase)
					.Take(count));

				if (result.Count >= count) break;
			}

			return result.Take(count);
		}

		public static IEnumerable<string> CreateSingleLevelCustomNames(string suggestedName, int count, IEnumerable<string> siblingNames)
		{
			/* Start counting at least with "1". */
			var index = 1; 
			var result = new List<string>();

			// index carries over between names and any taken candidate is skipped, e.g. siblings
			// "X-1" and "X-3" with count 2 give "X-2" and "X-4".
			while (count-- > 0)
			{
				string name;

				do
				{
					name = suggestedName + "-" + (index++).ToString();

				} while (siblingNames.Contains(name));

				result.Add(name);
			}

			return result;
		}

		public static IEnumerable<string> CreateSingleLevelNames(
			string name,
			int count,
			string parentKind,
			string parentName,
			IEnumerable<string> siblingNames)
		{
			var suffixes = siblingNames
							.Where(siblingName =>
								siblingName != null &&
								siblingName.StartsWith(name + " ", StringComparison.InvariantCultureIgnoreCase))
							.Select(siblingName => siblingName.Split(' '))
							.Where(split => split.Count() == 2)
							.Select(split => split.ElementAt(1))
							.OrderBy(suffix => suffix, StringComparer.InvariantCultureIgnoreCase)
							.ToList();

			var matches = new List<RegexMatch>();

			foreach (var item in suffixes)
			{
				// The trailing digits split a suffix into a prefix and a number, e.g. "C:12" into
				// "C:" and 12; digit runs that overflow int are dropped.
				var match = Regex.Match(item, @"\d{1,}$");

				if (match.Success && int.TryParse(match.Value, out var number))
				{
					matches.Add(new RegexMatch { PreSuffix = item.Substring(0, item.Length - match.Length), Number = number });
				}
			}

			// Only the first prefix group in sorted order is used, so siblings under other
			// prefixes do not affect the numbering.
			var indexableMatch = matches.GroupBy(item => item.PreSuffix, StringComparer.InvariantCultureIgnoreCase).FirstOrDefault();

			if (indexableMatch == null)
			{
				string suffix = null;
				// Without numbered siblings the parent's suffix is reused, e.g. name "Bed" under
				// "Block C" of kind "Block" gives "Bed C:1", "Bed C:2"; a parent name not in that
				// form gives "Bed 1", "Bed 2".
				if (parentName.StartsWith(parentKind + Space, StringComparison.InvariantCultureIgnoreCase))
				{
					var parentSplit = parentName.Split(' ');
					if (parentSplit.Count() == 2)
					{
						suffix = parentSplit.ElementAt(1);
					}
				}

				var result = new List<string>();
				for (var number = 1; number <= count; number++)
				{
					result.Add(name + Space + (suffix == null ? string.Empty : suffix + (name == Bed ? ":" : ".")) + number.ToString());
				}

				return result;
			}

			// Distinct compares only Number, so "c:2" and "C:2" count once.
			var indexRange = indexableMatch
				.OrderBy(item => item.Number)
				.Distinct(new RegexMatchEqualityComparer())
				.ToList();

			var newSuffix = new List<string>();

			var firstIndex = indexRange.First().Number;
			// The window is capped at first + distinct count + count, and then holds at least
			// count free numbers, so continuing past lastIndex only happens when the window ends
			// at the highest existing number.
			var lastIndex = Math.Min(indexRange.Last().Number, firstIndex + indexRange.Count() + count);

			// E.g. numbers 1, 2, 4 with count 2: the window 1 to 3 frees only 3, then 5 is
			// appended, giving "Bed C:3" and "Bed C:5".
			var availableIndex = Enumerable.Range(
									firstIndex,
									lastIndex - firstIndex)
								.Except(indexRange.Select(item => item.Number))
								.Take(count).ToList();

			var continueIndex = lastIndex; 
			while (availableIndex.Count < count)
			{
				availableIndex.Add(++continueIndex);
			}

			while (availableIndex.Any())
			{
				var selected = availableIndex.First();
				newSuffix.Add(name + Space + indexableMatch.Key + selected.ToString());
				availableIndex.Remove(selected);
			}

			return newSuffix;
		}

		protected class RegexMatch
		{
			public string PreSuffix
			{
				get;
				set;
			}

			public int Number
			{
				get;
				set;
			}
		}

		protected class RegexMatchEqualityComparer : IEqualityComparer<RegexMatch>
		{
			public bool Equals(RegexMatch x, RegexMatch y)
			{
				return x.Number == y.Number;
			}

			public int GetHashCode(RegexMatch obj)
			{
				return obj.Number.GetHashCode();
			}
		}

		/// <summary>
		/// The suffix must be letters only, so "Block AB" joins group 2 while "Block 1" and "Block
		/// A 1" are dropped.
		/// </summary>
		private static IEnumerable<IGrouping<int, string>> GetSuffixGroups(string name, IEnumerable<string> siblingNames)
		{
			return siblingNames
				.Where(siblingName =>
					siblingName != null &&
					siblingName.StartsWith(name + " ", StringComparison.InvariantCultureIgnoreCase))
				.Select(siblingName => siblingName.Split(' '))
				.Where(split => split.Count() == 2)
				.Select(split => split.ElementAt(1))
				.Select(item => new string(item.Reverse().ToArray()))
				.OrderBy(suffix => suffix, StringComparer.InvariantCultureIgnoreCase)
				.Select(item => new string(item.Reverse().ToArray()))
				.ToList()
				.Select(suffix => Regex.Match(suffix, @"^[a-zA-Z]{1,}$"))
				.Where(match => match.Success)
				.Select(match => match.Value)
				.ToList()
				.GroupBy(item => item.Length);
		}

		private static string GenerateFirstSuffix(int length)
		{
			switch (length)
			{
				case 1:
					return "A";
				case 2:
					return "AA";
				case 3:
					return "AAA";
				default:
					return "Length not supported " + Guid.NewGuid().ToString();
			}
		}

		private static IEnumerable<string> GenerateFirstSuffixes(int count, int length)
		{
			return GenerateSuffixes(length).Take(count);
		}

		/// <summary>
		/// The first character varies fastest, so length 2 runs "AA", "BA", ..., "ZA", "AB";
		/// GenerateFirstSuffix returns the first of each for lengths 1 to 3.
		/// </summary>
		private static IEnumerable<string> GenerateSuffixes(int length)
		{
			switch (length)
			{
				case 1:
					return Alphabet.Select(@char => @char.ToString(CultureInfo.InvariantCulture));

				case 2:
					return Alphabet.SelectMany(
						outerChar =>
							Alphabet.Select(
								innerChar =>
									innerChar.ToString(CultureInfo.InvariantCulture) + outerChar.ToString(CultureInfo.InvariantCulture)));

				case 3:
					return Alphabet.SelectMany(
						outerChar =>
							Alphabet.SelectMany(
								middleChar =>
									Alphabet.Select(
										innerChar =>
											innerChar.ToString(CultureInfo.InvariantCulture) +
											middleChar.ToString(CultureInfo.InvariantCulture) +
											outerChar.ToString(CultureInfo.InvariantCulture))));

				default:
					return new string[] { "Length not supported " + Guid.NewGuid().ToString() };
			}
		}
	}
}

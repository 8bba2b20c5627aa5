/*
 * Turns arguments of the form '-key value' into a key/value dictionary at construction and gives
 * subclasses case-insensitive lookups over it; arguments without a leading '-' are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// Class InputArguments.
    /// </summary>
    public class InputArguments
	{
		protected readonly Dictionary<string, string> _parsedArguments;

		public InputArguments(string[] args)
		{
			_parsedArguments = new Dictionary<string, string>();
			foreach (var arg in args)
			{
				ParseArgument(arg);
			}
		}

		/// <summary>
		/// Parses the argument.
		/// </summary>
		protected virtual void ParseArgument(string arg)
		{
			if (_parsedArguments == null)
			{
				throw new ApplicationException("Not valid internal state");
			}

			if (!arg.StartsWith("-"))
			{
				return;
			}

			// Remove "-" and spaces
			var cleanedArg = arg.Substring(1).Trim();
			// The text is split at every space and everything after the first part is rejoined as
			// the value. '-location C:\My App\' gives key 'location' and value 'C:\My App\'. A
			// bare '-key' has no value, so it is logged and skipped.
			var argParts = cleanedArg.Split(' ');
			if (argParts.Length < 2)
			{
				Logger.Log($"Unrecognized argument: '{arg}'.");
				return;
			}
			// Dictionary.Add throws on a key repeated with the same case, so a duplicated argument
			// makes the constructor fail.
			_parsedArguments.Add(argParts[0], string.Join(" ", argParts, 1, argParts.Length - 1));
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>System.String.</returns>
		protected string GetValue(string key)
		{
			if (ContainsKey(key, out var foundKey))
			{
				// Every double quote is removed from the value; a missing key gives an empty
				// string, not null.
				return _parsedArguments[foundKey].Replace("\"", "");
			}
			return string.Empty;
		}

        /// <summary>
        /// Scans the keys comparing lowercase forms and returns the first match; an empty found key
        /// counts as absent.
        /// </summary>
        protected bool ContainsKey(string key, out string foundKey)
		{
			var keys = _parsedArguments.Keys.ToList();
			foundKey = keys.FirstOrDefault(x => x.ToLowerInvariant().Equals(key.ToLowerInvariant()));
			return !string.IsNullOrEmpty(foundKey);
		}
	}
}

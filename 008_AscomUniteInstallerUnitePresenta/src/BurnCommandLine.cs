/*
 * Splits one argument of the form BURN_ followed by uppercase letters or underscores, then '=',
 * then a non-empty value, into name and value; any other argument returns false with both outputs
 * null.
 */
using System.Text.RegularExpressions;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// Reads bundle variable assignments from the bootstrapper's command line.
	/// </summary>
	internal static class BurnCommandLine
	{
        private const string CommandLinePattern = @"^BURN_[ABCDEFGHIJKLMNOPQRSTUVWXYZ_]{1,}=.{1,}$";

		public static bool TryGetVariable(string commandLineArgument, out string variable, out string value)
		{
			variable = value = null;
			Match commandLineParameterCheck = Regex.Match( commandLineArgument, CommandLinePattern );
			if ( !commandLineParameterCheck.Success )
			{
				return false;
			}

			// The limit of 2 keeps any later '=' signs in the value: BURN_A=x=y gives BURN_A and
			// x=y.
			string[] keyValue = commandLineParameterCheck.Value.Split( new[] { '=' }, 2 );
			variable = keyValue[ 0 ];
			value = keyValue[ 1 ];
			return true;
		}
	}
}

/*
 * Exposes the updater's command-line keys as typed, read-only properties over InputArguments;
 * lookups ignore case, and a missing key reads as an empty string or false.
 */
namespace Ascom.Unite.AutoUpdater
{
	/// <summary>
	/// Command line arguments of the AutoUpdater.
	/// </summary>
	public class AutoUpdaterArguments : InputArguments
	{
		public bool OperationUpdate => GetBoolValue("operation");

		public string Location => GetValue("location");

		public string StartApplication => GetValue("startApplication");

		public string ProcessName => GetValue("processName");

		public string RemoteFile => GetValue("remoteFile");

		public string RemotePath => GetValue("remotePath");

		public AutoUpdaterArguments(string[] args) : base(args)
		{
		}

		/// <summary>
		/// Unlike GetValue, quotes are not stripped here. 'True' or 'false' parse; anything else,
		/// such as 'yes', gives false.
		/// </summary>
		protected bool GetBoolValue(string key)
		{
			if (ContainsKey(key, out var foundKey))
			{
				bool.TryParse(_parsedArguments[foundKey], out var result);
				return result;
			}
			return false;
		}
	}
}

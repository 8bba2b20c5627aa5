namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	/// <summary>
	/// 	Enum Level
	///		0 	Emergency: system is unusable  
	///		1 	Alert: action must be taken immediately 	
	///		2 	Critical: critical conditions 	
	///		3 	Error: error conditions 	
	///		4 	Warning: warning conditions 	
	///		5 	Notice: normal but significant condition 	
	///		6 	Informational: informational messages   	
	///		7 	Debug: debug-level messages 	
	/// </summary>
	public enum Level
	{
		/// <summary>
		/// The declaration order gives severities 0 to 7. BusLogger adds the numeric value to its
		/// priority, so reordering changes the priorities it sends.
		/// </summary>
		Emergency,
		Alert,
		Critical,
		Error,
		Warning,
		Notice,
		Information,
		Debug
	}
}

/*
 * Message type names are kept as constants. Any of these strings can fill the second field of the
 * table DestinationLookup reads, where keys are matched exactly.
 */
namespace Ascom.Unite.MessageQueue.CommonNames
{
    public static class MessageTypes
    {
		public const string ClientData          = "ClientData";
		public const string MessageComposition  = "MessageComposition";
		public const string PersonalAlarm       = "PersonalAlarm";
		public const string ToLegacy            = "ToLegacy";
		/// <summary>
		/// The value is upper-case "USDResponse", and dictionary lookups are case-sensitive.
		/// </summary>
		public const string UsdResponse         = "USDResponse";
		public const string UserData            = "UserData";
		public const string UserMessage         = "UserMessage";
		public const string UserQuery           = "UserQuery";
        public const string UnknownResponse     = "UnknownResponse";
	}
}

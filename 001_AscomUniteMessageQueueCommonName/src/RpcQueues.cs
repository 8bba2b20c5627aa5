/*
 * Queue names for request/response traffic, split into command and query queues per service area.
 * They are kept as constants so that callers and handlers agree on identical strings.
 */
namespace Ascom.Unite.MessageQueue.CommonNames
{
    public static class RpcQueues
    {
        public const string AdminCommandQueue               = "Unite.Admin.CommandQueue";
        public const string AdminQueryQueue                 = "Unite.Admin.QueryQueue";
        public const string ConnectRedirectionQueryQueue    = "Unite.Connect.Redirection.QueryQueue";
        public const string ConnectRedirectionCommandQueue  = "Unite.Connect.Redirection.CommandQueue";
        public const string MessageCompositionCommandQueue  = "Unite.MessageComposition.CommandQueue";
        public const string CentralContactsQueryQueue       = "Unite.CentralContacts.QueryQueue";
        /// <summary>
        /// Unlike its neighbours, this name's constant identifier repeats the "Unite" prefix.
        /// </summary>
        public const string UniteEventViewRedirectionQueryQueue = "Unite.EventView.Redirection.QueryQueue";
    }
}

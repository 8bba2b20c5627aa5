namespace Ascom.Unite.EventAggregator.UtilityLibrary.Settings
{
	/// <summary>
	///  Read out from appsettings.json
	/// </summary>
	public class RabbitSettings
	{
		/// <summary>
		/// RabbitMQ host name.
		/// </summary>
		public string HostName { get; set; }

		/// <summary>
		/// RabbitMQ port.
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// RabbitMQ virtual host.
		/// </summary>
		public string VirtualHost { get; set; }

		/// <summary>
		/// RabbitMQ user name.
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// RabbitMQ password.
		/// </summary>
		public string Password { get; set; }


		/// <summary>
		/// Identify if RabbitMQ communication shall be encrypted.
		/// </summary>
		public bool EnableEncryption { get; set; }
       
		/// <summary>
		/// Gets/Sets the name of the message bus to use for communication.
		/// </summary>
		public string MessageBusName { get; set; }

		/// <summary>
		/// Gets/Sets the timeout in ms used for replies in RPC calls.
		/// </summary>
		public int RpcTimeoutMs { get; set; }
	}
}

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	/// <summary>
	/// Reports the delivery result for the request that carries the same RefId.
	/// </summary>
	public class UsdResponse : Usd
	{
		public enum ResponseType
		{
			NotSet = 0,
			Acceptance = 1,
			Trying = 2,      
			Completion = 3,  
			Redirection = 4,      
			Availability = 5,
			DelivReceipt = 6
		}

		public enum DeliveryStatusCode
		{
			None = 0,						// Support for Content Request feature

			/// <summary>
			/// These are protocol response codes: 2xx means success, 3xx means retry may help, 4xx
			/// means failure.
			/// </summary>
			Ok = 200,						// UNITE part succesful
			UnknownErrorTryAgain = 300,		// UNITE part unsuccessful, but a subset of Sender UNITE implementations is able to
											// successfully perform instant retry, as defined by each such implementation 
			CongestionTryAgain = 320,		// UNITE part failed because the target UNITE or UNITE unknown recepient is in congested
											// state.
			UnknownError = 400,				// UNITE part failed for some unknown reason that could not be categorized in any
											// other class in this Response Code list.
			GeneralCommError = 401,			// UNITE part failed due to general communication failure, not possible to categorize
											// any deeper than this Code
			TransportError = 402,			// The transport of a message is failed in any way not accounted for by one of the
											// three Response Type values
			MessageNotUnderstood = 410,		// Either of USD or USP was not in a form the recipient could understand
			AddressNotUnderstood = 411,		// One of the addresses of a message, necessary to complete delivery, was not in a form
											// the Unite could understand
			DeleteNotPossible = 412,		// The recipient was not able to delete the message because a recipient applicationn had
											// started to process it
			LicenseError = 413,				// The message could not be delivered due to licensing settings on the receiving UNITE
			ServiceNotSupported = 414,		// The requested service is not present on the receiving UNITE
			LoginRequired = 415,			// The receiving UNITE requires the sending application to log in

			AddresseeUnknown = 420,			// Delivery to addressee failed since the UNITE used by the addressee is unknown to
											// the local UNITE.
			AddresseeAbsent = 421,			// UNITE part failed because the addressee (user or application) was flagged as
											// "Absent" and undiverted (category "unconditional immediate diversion")
			AddresseeDiverted = 422,		// Delivery to addressee failed since all addressee diversions ended in
											// another diversion, including to the originator itself.
			AddresseeNotReachable = 423,	// Delivery to addressee failed and retry deemed meaningless, for example if
											// diversion failed and addressee is not possible to reach.
			AddresseeDiversionFail = 424,	// Delivery to addressee failed since the addressee was possible to reach
											// but failed to comply with the diversion rule (example: addressee requests
											// diverson of technical alarms to a certain device or application, but that address
											// is not in use). Retry or source routing to a desired device may help in this case.
			AddresseeNotConfigured = 425,	// UNITE part failed due to the addressee being present but not configured to accept
											// messages for preferred service/handling. For example: Receiving application
											// on top of UNITE is not running or is not active.
			AddresseeOffline = 426,			// UNITE part failed due to the addressee UNITE not being online.
			AddresseeInDND = 427,			// The recipient was unable to deliver as it was in Do not disturb mode with the 
											// authorisation level of the sender

			DeletedTooOld = 430,			// The message could not be delivered as it passes its time to live (migrated from SMH 973.7)
			RemotelyDeleted = 431,			// The message has been cancelled and shall be stopped in its tracks.
			
			SenderNotInNumberPlan = 440,	// Delvery failed since UNITE unknown because the sender alias was not found in the
											// sender UNITE:s number plan. This status code is added for parity with SMH XML
											// data.(migrated from Originator not in number plan in SMH 973.7)
			SenderResourceTaken = 441,		// Delvery failed since the requesting user or device does not consume any messaging
											// resource for this type of communication while affecting other messaging resources of
                                            // other users/devices (migrated from Originator resource taken) in SMH 973.7)
            DestinationNotInNumberPlan = 442, // Migrated from Remote Address not in number plan

            /// <summary>
            /// The 1000 range lies outside the 2xx to 4xx protocol classes and covers sending
            /// statuses.
            /// </summary>
            SendStatusCommunicationError = 1001,
			SendStatusTimeToLiveTimeout = 1002,
			SendStatusReplyTimeout = 1003,
			SendStatusUnsError = 1004,
			SendStatusUtpQueueFull = 1005,
			SendStatusSenderNotInUns = 1006,
			SendStatusDestinationNotInUns = 1007
		}

		public enum AvailabilityStatusCode
		{
			Present = 200,
			PresentOnSite = 201,
			PresentOffSite = 202,
			Busy = 203,

			GeneralAbsent = 400,
			DoNotDisturb = 401,
			ManualAbsent = 402,
			InMeeting = 403,
			InStorageRack = 404,
			OutOfRange = 405,
			Offline = 406
		}

		public enum RedirectionStatusCode
		{
			NoDiversion = 200,
			
			GeneralDiversion = 400,
			AlwaysDiversion = 401,
			IsAbsent = 410
		}


		public enum DeliveryReceiptStatusCode
		{
			Delivered = 200
		}

		#region Public Properties

		[AsapString(MinLength = 1, MaxLength = 20, Path = "RefId", Required = true)]
		public string RefId { get; set; }

		[AsapString(Required = true)]
		public UniteAddress OrigSender { get; set; }

		[AsapString(Path = "DestAddr", Required = true)]
		public UniteAddress Destination { get; set; }

		/// <summary>
		/// Held as a plain int, so it can carry any of the enum families depending on StatusType.
		/// </summary>
		[AsapNumber(Path = "DelivStat/Code", Required = true)]
		public int StatusCode { get; set; }

		[AsapEnum(Path = "DelivStat/Type", Required = true)]
		public ResponseType StatusType { get; set; }

		[AsapList(Path = "DelivStat/RedirAddr", ItemName = "NewAddr", TextContent = true)]
		public List<UniteAddress> RedirectionAddresses { get; set; }

		[AsapList(Path = "DelivStat/PreviousAddr", ItemName = "OldAddr", TextContent = true)]
		public List<UniteAddress> PreviousAddresses { get; set; }

		[AsapString(Path = "DelivStat/StatAddr")]
		public UniteAddress StatusAddress { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// The response travels back, so the request destination becomes the sender.
		/// </summary>
		public static UsdResponse FromUsdRequest(UsdRequest usdRequest)
		{
			UsdResponse usdResponse = new UsdResponse
			{
				RefId = usdRequest.RefId,
				OrigSender = usdRequest.Destination.Address
			};
			// A response address, when given, takes precedence over the original sender.
			if (usdRequest.ResponseAddress != null)
			{
				usdResponse.Destination = usdRequest.ResponseAddress.Address;
			}
			else
			{
				usdResponse.Destination = usdRequest.OrigSender.Address;
			}
			return usdResponse;
		}
        
		public override void ToXml(XContainer startElement)
		{
			XElement usdMessage = new XElement("USD");
            startElement.Add(usdMessage);

			usdMessage.SetAttributeValue("type", "response");

			UspDataUtils.BuildProperties(usdMessage, this);
		}

		#endregion
	}
}
